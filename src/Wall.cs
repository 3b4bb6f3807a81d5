/*
 * Models one plan wall, straight or arc, as a centreline (m_start to m_end) with two face lines
 * (m_start1–m_end1 and m_start2–m_end2), plus the doors, windows and balconies placed on it. The
 * fill methods (Fill_Center_Wall, FillWall, Fill_In_Wall, New_Fill_Arc_Wall, InwallMove) build the
 * face corners from the centreline and the thickness. The join methods (connectWall,
 * YYFconnectWall, LinetoWall) then replace the corners at a shared end with line crossings against
 * a neighbouring wall. Drawing, hit testing, the dimension labels and VALLELIA_CalWallMinLength
 * all read these six corners, so the corners must be rebuilt after any endpoint change. The
 * editing routines (YYFcalcal, calcal, wallobjsmove, the VALLELIA_MoveObject overloads) move the
 * walls that share an endpoint, carry openings along, add bridging walls and refresh room grounds.
 * loadfromxml and savetoxml round-trip all of this, and ActCommand("init") must run after loading
 * to turn the saved opening ids into objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using CYNENOR_ComposeGroup;
using CXML_XMLHelper;
using CXMTDOOR;
using CYNENORWindow;
using CYNENORBalcony;
using CYNENORTextLine;
using ScenseBase;

namespace ElteRel
{
    /// <summary>
    /// Scene object for one wall. Most geometry is kept in mutable PointH fields that other code
    /// receives by reference through the getters, so changing a returned point changes the wall
    /// itself.
    /// </summary>
    public class Wall : DrawObject
    {
        #region N_Wall
        /// <summary>
        /// Backing field for Y_StartOrEnd. VALLELIA_GetWallByPoint and YYFcalcal set it to true
        /// when this wall's start is the shared point being searched for, and to false when its end
        /// is. The key handlers and VALLELIAMoveWallCount11/12/13 later read it to decide which end
        /// of the wall to move or trim.
        /// </summary>
        private bool m_startOrEnd;
        /// <summary>
        /// Backing field for Y_StarOrEnd_Point. The same searches store here the wall's end that
        /// lies away from the shared point. It is the live end object from getEndpoint or
        /// getStartpoint, not a copy, so it follows later edits to that end.
        /// </summary>
        private PointH m_startOrEndPoint;
        /// <summary>
        /// Scratch angle that VALLELIAMoveWallCount13 writes on every wall around a junction before
        /// sorting them. Each call overwrites it, so its value only means something inside that
        /// method.
        /// </summary>
        private float m_angleValue;
        private PointH m_newStart;
        private PointH m_newEnd;

        public bool Y_StartOrEnd
        {
            get { return m_startOrEnd; }
            set { m_startOrEnd = value; }
        }

        public PointH Y_StarOrEnd_Point//墙的实际起末端正的另一端
        {
            get { return m_startOrEndPoint; }
            set { m_startOrEndPoint = value; }
        }

        /// <summary>
        /// Private alias of m_angleValue, so the sorting lambdas in VALLELIAMoveWallCount13 can
        /// read it on other Wall instances. N_Angle exposes the same value publicly, and clone
        /// copies it.
        /// </summary>
        private float m_anglex
        {
            get { return m_angleValue; }
            set { m_angleValue = value; }
        }
        public PointH m_newstartpoint
        {
            get { return m_newStart; }
            set { m_newStart = value; }
        }

        public PointH m_newendpoint
        {
            get { return m_newEnd; }
            set { m_newEnd = value; }
        }
        #endregion
        /// <summary>
        /// Set from outside to the wall that was clicked last. The dimension text box handlers
        /// resize that wall, which need not be the wall owning the text box.
        /// </summary>
        private Wall m_mouseClickWall;
        /// <summary>
        /// Operation helper that goes with m_mouseClickWall. The key handlers call its
        /// VALLELIA_NewWallMove, SetDim, N_TextAddWall and N_MoveArcPoint. The straight-wall
        /// branches do nothing when it is null.
        /// </summary>
        private WallOperate m_mouseClickWallOperate;
        /// <summary>
        /// Returns a copy of the inner-face start computed by VALLELIA_CalWallMinLength. A
        /// dimension label holding the copy is therefore not moved by the next recalculation.
        /// Get_VALLELIAInEnd does the same for the end.
        /// </summary>
        public PointH Get_VALLELIAInStart()
        {
            return VALLELIA_InStart.Clone();
        }
        public PointH Get_VALLELIAInEnd()
        {
            return VALLELIA_InEnd.Clone();
        }

        /// <summary>
        /// Amount by which InwallMove shifts the body off its centreline. Zero or a negative value
        /// disables the shift, and the fill methods only call InwallMove when DW is above zero.
        /// </summary>
        public float DW
        {
            get
            {
                return m_dw;
            }

            set
            {
                m_dw = value;
            }
        }

        /// <summary>
        /// Direction of the DW shift in InwallMove. 0 moves the body one way by DW, 2 moves it the
        /// other way, and 1 (the default) or any other value keeps both faces half the thickness
        /// from the centreline.
        /// </summary>
        public int DWType
        {
            get
            {
                return m_dwType;
            }

            set
            {
                m_dwType = value;
            }
        }

        public bool arrowvisible
        {
            get
            {
                return m_arrowflag;
            }

            set
            {
                m_arrowflag = value;
            }
        }

        /// <summary>
        /// Style the wall was built from. SetWallType copies its widths and colours into this
        /// wall's own fields, so later edits to those fields leave the style untouched. The style's
        /// m_name is what gets saved and what the join and fill-colour code compare with "外墙" and
        /// "内墙".
        /// </summary>
        private WallStyle m_WallStyle = null;
        public WallStyle getwallstyle()
        {
            return m_WallStyle;
        }

        /// <summary>
        /// A wall with no style counts as an outer wall. Otherwise only a style named exactly "外墙"
        /// counts.
        /// </summary>
        public bool isOutWall()
        {
            if (m_WallStyle == null)
            {
                return true;
            }
            else if (m_WallStyle.m_name == "外墙")
            {
                return true;
            }
            else return false;
        }

        public float N_Angle
        {
            get { return m_anglex; }
            set { m_anglex = value; }
        }

        public Color wallcolor
        {
            get
            {
                return m_wallcolor;
            }

            set
            {
                m_wallcolor = value;
            }
        }

        public Color linecolor
        {
            get
            {
                return m_linecolor;
            }

            set
            {
                m_linecolor = value;
            }
        }

        /// <summary>
        /// Thickness stored in m_wallweigth. The fill methods place each face half this value from
        /// the centreline, and arc walls use it as the pen width when drawn.
        /// </summary>
        public float wallwidth
        {
            get
            {
                return m_wallweigth;
            }

            set
            {
                m_wallweigth = value;
            }
        }

        public float linewidth
        {
            get
            {
                return m_linewidth;
            }

            set
            {
                m_linewidth = value;
            }
        }

        /// <summary>
        /// Wall height. It comes from floor heights at construction and in SetWallType, and each
        /// piece returned by N_SplicThisWall gets half of it.
        /// </summary>
        public float wallheight
        {
            get
            {
                return m_wallheigth;
            }

            set
            {
                m_wallheigth = value;
            }
        }

        protected float m_linewidth = 3.0f;
        protected Color m_linecolor = Color.Black;
        /// <summary>
        /// Default fill grey. The same RGB value is used for the small-map fill and the unselected
        /// arc pen.
        /// </summary>
        protected Color m_wallcolor = Color.FromArgb(102, 102, 102);
        protected float m_wallheigth = 3.0f;
        protected float m_wallweigth = 20.0f; // 墙的厚度

        /// <summary>
        /// Visibility of the start cap, the short line start1–start2 saved as item 3's visible
        /// flag. LinkWall, LinetoWall and connectWall turn it off at a joined end, and Exchange
        /// swaps it with m_RightSide.
        /// </summary>
        protected bool m_LeftSide = false;
        /// <summary>
        /// Visibility of the end cap end1–end2, saved as item 4's visible flag and loaded back from
        /// it.
        /// </summary>
        protected bool m_RightSide = false;

        /// <summary>
        /// Scratch centreline length (face 1 length in Fill_In_Wall). The fill methods refresh it
        /// before dividing by it, so a stale value never feeds the offset formulas.
        /// </summary>
        protected float m_walllength = 0;
        /// <summary>
        /// Centreline direction in degrees, refreshed by the fill methods from GetLineAngle's
        /// radians times 180/π.
        /// </summary>
        protected float m_wallangle = 0;
        /// <summary>
        /// Created by New_CalWallDim, which also hooks New_InPutUpWall to its text box. draw and
        /// drawDimension use it but never create it.
        /// </summary>
        public CYNENORTextLine.TextLine m_textline = null; //墙长线
        /// <summary>
        /// Elevation saved as the "elev" attribute and reported as the Z value in
        /// New_GetDetailValue.
        /// </summary>
        public float m_elev = 0.0f;
        /// <summary>
        /// Only read from and written back to the XML, with a default of 1; m_viewtype below
        /// behaves the same.
        /// </summary>
        protected int m_sharewall = 1;
        protected int m_viewtype = 1;
        private float m_leveAngle = 0;
        private CALWALL_STATE m_CalState = CALWALL_STATE.CAL_NO;

        /// <summary>
        /// Openings placed on this wall. addDoor, addWindow and addBalcony keep each object at most
        /// once. DoorToPts, the move routines and savetoxml iterate these lists.
        /// </summary>
        protected List<CXMTDOOR.DOOR> m_doorlist = new List<CXMTDOOR.DOOR>();
        protected List<CYNENORWindow.WINDOW> m_windowlist = new List<CYNENORWindow.WINDOW>();
        protected List<CYNENORBalcony.BALCONY> m_balconylist = new List<CYNENORBalcony.BALCONY>();

        /// <summary>
        /// Outline of the wall with openings cut in, built by DoorToPts as consecutive triples
        /// (face 2 point, centre point, face 1 point) ordered from the wall start. loadfromxml
        /// fills it from "wallpt" nodes, and Move, mirror and rotate transform it together with the
        /// corners.
        /// </summary>
        protected List<PointH> m_doorpts = new List<PointH>();
        protected List<PointH> m_windowpts = new List<PointH>();
        protected List<PointH> m_balconypts = new List<PointH>();

        /// <summary>
        /// Id of the wall a piece was split from by N_SplicThisWall. savetoxml writes it as
        /// ParentWallId only when it is not zero.
        /// </summary>
        public long N_ParentId = 0;
        /// <summary>
        /// Opening ids read by loadfromxml. ActCommand("init") turns them into the object lists
        /// later, because the openings may not yet exist when the wall is loaded.
        /// </summary>
        private List<int> m_doorids = new List<int>();
        private List<int> m_windowids = new List<int>();
        private List<int> m_balconyids = new List<int>();

        /// <summary>
        /// Copies of the start and end made by setstartPoint and setendPoint, exposed as LeftPt and
        /// RightPt. Assigning m_start directly, as Move and Exchange do, does not update them.
        /// </summary>
        private PointH leftPt = new PointH();
        private PointH rightPt = new PointH();

        /// <summary>
        /// Snapshots of the end triple (m_e, m_e1, m_e2) and the start triple (m_s, m_s1, m_s2),
        /// taken by setlastpoint and setfirstpoint. They are separate objects whose values are
        /// copied, so later edits to the live corners do not alter them.
        /// </summary>
        protected PointH m_e1 = new PointH();
        protected PointH m_e2 = new PointH();
        protected PointH m_e = new PointH();
        protected PointH m_s1 = new PointH();
        protected PointH m_s2 = new PointH();
        protected PointH m_s = new PointH();

        private PointH m_regionstartforInwall = new PointH();
        private PointH m_regionendforInwall = new PointH();
        /// <summary>
        /// The six corners. m_start and m_end are the centreline ends. m_start1/m_end1 form face 1,
        /// which the fill methods offset by (−dy, dx)·thickness/(2·length) from the centreline.
        /// m_start2/m_end2 form face 2 on the opposite side. Setters store copies; getters return
        /// these live objects.
        /// </summary>
        protected PointH m_start1 = new PointH();
        protected PointH m_start = new PointH();
        protected PointH m_start2 = new PointH();
        protected PointH m_end1 = new PointH();
        protected PointH m_end = new PointH();
        protected PointH m_end2 = new PointH();

        /// <summary>
        /// Midpoint of start and end, updated in place by New_CalCenter so references to this
        /// object stay current.
        /// </summary>
        public PointH N_Center = new PointH();
        /// <summary>
        /// For arc walls, the point the centre arc passes through. N_ArcPoint_1 and N_ArcPoint_2
        /// are the matching points on the face 1 and face 2 arcs, set by New_Fill_Arc_Wall.
        /// </summary>
        public PointH N_ArcPoint = new PointH(0f, 0f, PointHType.POINT_ARC);
        public PointH N_ArcPoint_1 = new PointH(0f, 0f, PointHType.POINT_ARC);
        public PointH N_ArcPoint_2 = new PointH(0f, 0f, PointHType.POINT_ARC);
        /// <summary>
        /// Saved as the Sign attribute: N_Sign_Shang on item 2 (face 2) and N_Sign_Xia on item 1
        /// (face 1).
        /// </summary>
        public int N_Sign_Shang = 0;
        public int N_Sign_Xia = 0;

        /// <summary>
        /// Marked obsolete with error set to true, so any use of it fails to compile.
        /// </summary>
        [Obsolete("", true)]
        public bool N_IsNotAloneWall = true;
        /// <summary>
        /// Wall kind: general, free-standing (CYNENOR_WALLTYPE_ALONEWALL) or arc. Drawing, hit
        /// testing, saving, labels and the text box handlers all branch on it.
        /// </summary>
        public WallType N_WallType = WallType.CYNENOR_WALLTYPE_GENERAL;

        private bool m_arrowflag = false;

        private float m_dw = 0f;
        private int m_dwType = 1;

        /// <summary>
        /// Ends of the shortest face span, projected onto the centreline by
        /// VALLELIA_CalWallMinLength. isHit reports them in inside-dimension mode, and the labels
        /// use copies of them.
        /// </summary>
        public PointH VALLELIA_InStart = new PointH();
        public PointH VALLELIA_InEnd = new PointH();

        public bool Y_IsArcWall = false;

        /// <summary>
        /// Per-item 3D data, keyed "item_1" to "item_4" after the four walllines items. data3D_item
        /// holds the inner text of an item's data3D child; data3D_skb and data3D_waish hold the
        /// data3D attribute of its skirtboard and waistline.
        /// </summary>
        private Dictionary<string, string> data3D_item = new Dictionary<string, string>();
        private Dictionary<string, string> data3D_skb = new Dictionary<string, string>();

        /// <summary>
        /// Skirting board attributes per item: Info, isExist and height. Cal_Skb and Set_Skb
        /// exchange the item_1 and item_2 entries with the property panel.
        /// </summary>
        private Dictionary<string, string> skb_Info = new Dictionary<string, string>();
        private Dictionary<string, string> skb_isExist = new Dictionary<string, string>();
        private Dictionary<string, string> skb_Height = new Dictionary<string, string>();

        private Dictionary<string, string> data3D_waish = new Dictionary<string, string>();

        /// <summary>
        /// Each item's own Info attribute. When loadfromxml reads one, it also passes it to
        /// New_SelectImgPath.
        /// </summary>
        private Dictionary<string, string> Item_Info = new Dictionary<string, string>();

        /// <summary>
        /// Labels for the two faces: txtLine_Shang measures face 2 and txtLine_Xia measures face 1.
        /// New_TxtLine creates both when they are missing.
        /// </summary>
        public TextLine txtLine_Shang = null;
        public TextLine txtLine_Xia = null;

        /// <summary>
        /// Chooses what New_InPutUpWall does on Enter. 1 edits this wall's length (or its arc), 2
        /// adds a wall of the typed length, and any other value does nothing.
        /// </summary>
        public int N_TextBoxIsUp = 0;

        /// <summary>
        /// Set to true by Cal_Skb when skirting values go to the panel, and to false by Set_Skb
        /// when they come back.
        /// </summary>
        internal bool Show_Sbk = false;

        /// <summary>
        /// Order matters here. SetWallType("外墙") needs m_scene from the base constructor and
        /// already sets the height from the current house. The last line then replaces that height
        /// with the scene's floor height.
        /// </summary>
        public Wall(Scene sc, string name)
            : base(sc, name)
        {
            this.ClassName = "wall";
            this.settype(Object_Type.WALL);
            this.SetWallType("外墙");
            this.m_systeminfo = this.m_scene.getsysteminfo();
            this.m_wallheigth = this.m_scene.getfloorheigth();
        }
        /// <summary>
        /// Only stores the style. Unlike SetWallType, it does not copy line width, colours or
        /// thickness into the wall.
        /// </summary>
        public void SetTyple(WallStyle style)  //设置墙的类型
        {
            this.m_WallStyle = style;
        }

        private systeminfo m_systeminfo = null;
        private HouseStyle m_HouseStyle = null;
        /// <summary>
        /// Refreshes m_systeminfo and m_HouseStyle from the scene first, then looks up the style by
        /// name and applies it through the overload below. The style found is both stored and
        /// returned.
        /// </summary>
        public WallStyle SetWallType(string strType)
        {
            this.m_systeminfo = this.m_scene.getsysteminfo();
            this.m_HouseStyle = this.m_systeminfo.getCurHousestyle();
            this.m_WallStyle = this.m_systeminfo.getWallStyle(strType);
            this.SetWallType(this.m_WallStyle);
            return this.m_WallStyle;
        }

        /// <summary>
        /// Copies the style's line width, line colour, fill colour and thickness into the wall, and
        /// takes the height from the scene's current house. Both the style and the current house
        /// must be non-null.
        /// </summary>
        public void SetWallType(WallStyle style)
        {
            this.linewidth = style.m_linewidth;
            this.linecolor = style.m_linecolor;
            this.wallcolor = style.m_wallcolor;
            this.wallwidth = style.m_Wallwith;
            this.m_wallheigth = this.m_scene.getcurhouse().getfloorheigth();
        }

        /// <summary>
        /// Factory the scene uses to create an empty wall of this class. It copies no geometry or
        /// style from this instance.
        /// </summary>
        public override DrawObject instance(Scene sc, string name)
        {
            DrawObject dt = new Wall(sc, name);
            return dt;
        }

        /// <summary>
        /// The point setters clone each corner, so the copy's six corners are independent of this
        /// wall's. N_ArcPoint, N_ArcPoint_1, N_ArcPoint_2 and N_Center are assigned directly, so
        /// the copy shares those objects. Opening lists, ids, the XML dictionaries and labels are
        /// not copied. The constructor first sets style "外墙", and SetTyple then swaps in this
        /// wall's style.
        /// </summary>
        public override DrawObject clone()
        {
            Wall w = new Wall(this.m_scene, this.m_name);
            base.CopyBase(w);
            w.setstartPoint(this.getStartpoint().Clone());
            w.setendPoint(this.getEndpoint().Clone());
            w.setstart1point(this.getstart1point().Clone());
            w.setstart2point(this.getstart2point().Clone());
            w.setend1point(this.getend1point().Clone());
            w.setend2point(this.getend2point().Clone());
            w.SetTyple(this.getwallstyle());
            w.N_Angle = N_Angle;

            w.N_ArcPoint = N_ArcPoint;
            w.N_ArcPoint_1 = N_ArcPoint_1;
            w.N_ArcPoint_2 = N_ArcPoint_2;
            w.N_Center = N_Center;


            w.linewidth = this.m_linewidth;
            w.linecolor = this.m_linecolor;
            w.wallcolor = this.m_wallcolor;
            w.wallwidth = this.m_wallweigth;
            w.setLeftSide(this.getLeftSide());
            w.setRightSide(this.getRightSide());
            w.DW = DW;
            w.DWType = DWType;
            w.N_WallType = N_WallType;
            w.m_wallheigth = m_wallheigth;
            return w;
        }

        #region N_Hit

        /// <summary>
        /// 墙是否被捕捉到
        /// </summary>
        /// <param name="p"></param>
        /// <param name="w"></param>
        /// <param name="bAddSelect"></param>
        /// <returns></returns>
        public override Hitinfo isHit(PointH p, float w = 10f, bool bAddSelect = true)
        {
            // A null point or a zero-length centreline returns an empty Hitinfo with no object, so
            // degenerate walls can never be picked.
            double walllength = ScenseBase.CalTool.GetLineLength(m_start, m_end);
            Hitinfo hitinfo = new Hitinfo();
            if (p == null || walllength <= 0)
            {
                return hitinfo;
            }

            // Arc walls: a point within w of N_ArcPoint is a point hit that reports the arc point.
            // Otherwise the point is tested against a region built by Helper_DrawGraph from the
            // arc point and the thickness, and a hit there is a body hit.
            if (WallType.Wall_Arc == this.N_WallType)
            {
                double dis = ScenseBase.CalTool.GetLineLength(p, N_ArcPoint);
                if (dis <= w)
                {
                    hitinfo.m_hitpoint = N_ArcPoint;
                    hitinfo.m_hitstate = HIT_STATE.HIT_POINT;
                    hitinfo.m_hitobject = this;
                }
                else
                {
                    GraphicsPath p3 = Helper_DrawGraph.N_PathIsArc(this.N_ArcPoint, this.wallwidth);
                    var tt = new Region(p3);
                    try
                    {
                        if (tt.IsVisible(p))
                        {
                            hitinfo.m_hitstate = HIT_STATE.HIT_BODY;
                            hitinfo.m_hitobject = this;
                            hitinfo.m_hitpoint = p;
                        }
                    }
                    finally
                    {
                        if (tt != null) ((IDisposable)tt).Dispose();
                    }
                }
            }
            else
            {
                // Straight walls use a square of side 2w centred on p. For w = 10 and p =
                // (100,100) the square runs from (90,90) to (110,110). A wall end inside it is a
                // point hit, and the start is checked before the end.
                PointH newP = new PointH();
                newP.X = p.X - w;
                newP.Y = p.Y - w;
                SizeF SizeT = new SizeF(2 * w, 2 * w);
                RectangleF ReF = new RectangleF(newP, SizeT);

                if (ReF.Contains(m_start))
                {
                    // When m_WallDrawType is 0 the reported hit point is the centreline end.
                    // Otherwise it is the inner-face point from VALLELIA_CalWallMinLength, which
                    // must have been computed beforehand.
                    if (this.m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                    {
                        hitinfo.m_hitpoint = m_start;
                        hitinfo.m_hitstate = HIT_STATE.HIT_POINT;
                        hitinfo.m_hitobject = this;
                    }
                    else
                    {
                        hitinfo.m_hitpoint = VALLELIA_InStart;
                        hitinfo.m_hitstate = HIT_STATE.HIT_POINT;
                        hitinfo.m_hitobject = this;
                    }
                  
                }
                else if (ReF.Contains(m_end))
                {
                    // Same rule for the end: the centreline end in centre mode, otherwise
                    // VALLELIA_InEnd.
                    if (this.m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                    {
                        hitinfo.m_hitpoint = m_end;
                        hitinfo.m_hitstate = HIT_STATE.HIT_POINT;
                        hitinfo.m_hitobject = this;
                    }
                    else
                    {
                        hitinfo.m_hitpoint = VALLELIA_InEnd;
                        hitinfo.m_hitstate = HIT_STATE.HIT_POINT;
                        hitinfo.m_hitobject = this;
                    }
                }
                else
                {
                    //此方法做到计算整体的中心线 
                    if (
                        !ScenseBase.CalTool.TestPointH(m_start1) ||
                        !ScenseBase.CalTool.TestPointH(m_end1) || !ScenseBase.CalTool.TestPointH(m_end2) || !ScenseBase.CalTool.TestPointH(m_start2))
                    {
                        // If TestPointH rejects any face corner, both faces are rebuilt from the
                        // centreline before the body test, so the polygon below is built from
                        // usable points.
                        Fill_Center_Wall();
                    }


                    // Body hit when p lies inside the quadrilateral start1, end1, end2, start2, or
                    // on either face line by pointOnline, so points exactly on a face also count.
                    try
                    {
                        //当四个点均计算出
                        GraphicsPath g = new GraphicsPath();
                        PointF[] ps = new PointF[4];
                        ps[0] = m_start1;
                        ps[1] = m_end1;
                        ps[2] = m_end2;
                        ps[3] = m_start2;
                        g.AddLines(ps);
                        var tt = new Region(g);
                        if (tt.IsVisible(p) || pointOnline(m_start1, m_end1, p) || pointOnline(m_start2, m_end2, p))
                        {
                            hitinfo.m_hitstate = HIT_STATE.HIT_BODY;
                            hitinfo.m_hitobject = this;
                            hitinfo.m_hitpoint = p;
                        }
                        tt.Dispose();
                        g.Dispose();
                    }
                    catch (Exception)
                    {
                        // The wall is recorded in the scene's exception list and the exception is
                        // rethrown, so the caller still sees the failure. inDraw, by contrast,
                        // swallows its exceptions.
                        m_scene.New_AddExceptionObject(this);
                        throw;
                    }
                }
            }

            // Callers tell a miss by the hit object being unset; only the branches above fill it.
            return hitinfo;
        }
        #endregion

        #region N_IsInLine
        /// <summary>
        /// 判断输入的点是否在直线是否在墙线的延长线上
        /// </summary>
        /// <param name="startPt"></param>
        /// <param name="endPt"></param>
        /// <param name="testPt"></param>
        /// <returns></returns>
        public bool pointOnline(PointH startPt, PointH endPt, PointH testPt)
        {
            // Returns true only when Get2LineAngle gives exactly 0 for the two pieces start→test
            // and test→end. The comparison has no tolerance.
            if (ScenseBase.CalTool.Get2LineAngle(startPt, testPt, testPt, endPt) == 0)
            {
                return true;
            }
            return false;
        }
        #endregion







        /// <summary>
        /// Opens the modal property dialog, giving it this wall and the scene through setwall. The
        /// dialog's result is not acted on here.
        /// </summary>
        public override void onProperty()
        {
            WallPropertyForm wpForm = new WallPropertyForm();
            wpForm.setwall(this, this.m_scene);
            if (wpForm.ShowDialog() == DialogResult.OK)
            {
            }
        }

        /// <summary>
        /// All six corners, centreline ends included, must lie inside the rectangle. A rectangle
        /// that only partly covers the wall does not select it, and arc walls are tested with the
        /// same straight corners.
        /// </summary>
        public override bool onhitrect(RectangleF selectrec)
        {

            if (selectrec.Contains(this.m_start1)
                && selectrec.Contains(this.m_start2)
                && selectrec.Contains(this.m_end1)
                && selectrec.Contains(this.m_end2)
                && selectrec.Contains(this.m_end)
                && selectrec.Contains(this.m_start))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Arc walls return 10000 and leave nearPoint unchanged, so they look far away to a caller
        /// comparing distances. Straight walls get GetClosePt's nearest point on start–end, and dis
        /// receives its distance.
        /// </summary>
        public override float getNearverticalPoint(PointH inpoint, ref PointH nearPoint)//取得点到墙的垂直点
        {
            float dis = 0f;
            if (this.N_WallType == WallType.Wall_Arc)
            {
                dis = 10000f;
            }
            else
            {
                nearPoint = ScenseBase.CalTool.GetClosePt(this.m_start, this.m_end, inpoint, false, ref dis);
            }

            return dis;
        }

        /// <summary>
        /// Looks the current style up again by its name in m_systeminfo and reapplies it, so edits
        /// to that style show on the wall. m_WallStyle must already be set.
        /// </summary>
        public override void ChangeStyle(ScenseBase.HouseStyle hStyle)
        {
            this.m_WallStyle = this.m_systeminfo.getWallStyle(this.m_WallStyle.m_name);
            this.SetWallType(this.m_WallStyle);
        }

        /// <summary>
        /// Draws on the window's Graphics and then disposes it. m_g still refers to that disposed
        /// object afterwards, so it must be replaced, as draw does, before being used again.
        /// </summary>
        public void DrawWin()
        {
            this.m_g = this.m_scene.getWinGraphics();
            this.inDraw();
            this.m_g.Dispose();
        }

        /// <summary>
        /// Only the "init" command acts. Door ids are skipped when the object is missing or is not
        /// of type wall_door. Window and balcony ids are skipped only when missing and are
        /// otherwise cast directly. Resolved objects are appended to the existing lists.
        /// </summary>
        public override void ActCommand(string strcommand)//初始化工作 设置各对象从id取值
        {
            if (strcommand == "init")
            {
                foreach (int i in this.m_doorids)
                {
                    long factID = i;
                    DrawObject dr = this.m_scene.GetObjectByID(factID);
                    if (dr == null)
                    {
                        continue;
                    }
                    if (dr.gettype() != Object_Type.wall_door)
                    {
                        continue;
                    }
                    this.m_doorlist.Add((DOOR)dr);
                }
                foreach (int i in this.m_windowids)
                {
                    long factID = i;
                    DrawObject dr = this.m_scene.GetObjectByID(factID);
                    if (dr != null) this.m_windowlist.Add((WINDOW)dr);
                }

                foreach (int i in this.m_balconyids)
                {
                    long factID = i;
                    DrawObject dr = this.m_scene.GetObjectByID(factID);
                    if (dr != null) this.m_balconylist.Add((BALCONY)dr);
                }

            }
        }

        public override bool loadfromxml(XmlNode Module)
        {
            // Base attributes come first. The "wall" element then gives thickness, height,
            // centreline ends, elevation and colours; a missing element or a non-numeric attribute
            // makes the parse calls throw.
            base.LoadBaseXml((XmlElement)Module);
            XmlElement wl = (XmlElement)Module.SelectSingleNode("wall");
            this.m_wallweigth = float.Parse(wl.GetAttribute("thickness"));
            this.m_wallheigth = float.Parse(wl.GetAttribute("height"));
            this.m_start = PointTool.getPoint("startPoint", (XmlElement)wl, ',');
            this.m_end = PointTool.getPoint("endPoint", (XmlElement)wl, ',');
            this.m_elev = float.Parse(wl.GetAttribute("elev"));
            this.m_sharewall = int.Parse(wl.GetAttribute("sharewall"));
            this.m_viewtype = int.Parse(wl.GetAttribute("viewtype"));
            this.m_linewidth = float.Parse(wl.GetAttribute("linewidth"));
            this.m_linecolor = RgbTool.getColor("linecolor", wl);
            this.m_wallcolor = RgbTool.getColor("fillcolor", wl);
            // The shape holds six vertices in savetoxml's order: start1, end1, end, end2, start2,
            // start. Only positions 0, 1, 3 and 4 are read, because the centreline already came
            // from the wall element.
            XmlElement wll = (XmlElement)Module.SelectSingleNode("walllines");
            XmlElement shape = (XmlElement)wll.SelectSingleNode("shape");
            XmlNodeList nl = shape.SelectNodes("vertex");
            this.m_start1 = PointTool.getPoint("pos", (XmlElement)nl[0], ',');
            this.m_end1 = PointTool.getPoint("pos", (XmlElement)nl[1], ',');
            this.m_end2 = PointTool.getPoint("pos", (XmlElement)nl[3], ',');
            this.m_start2 = PointTool.getPoint("pos", (XmlElement)nl[4], ',');

            // Items at positions 2 and 3 are the start and end caps. A visible value of 1 turns
            // each cap on.
            XmlNodeList item = wll.SelectNodes("item");
            this.m_LeftSide = int.Parse(((XmlElement)item[2]).GetAttribute("visible")) == 1;
            this.m_RightSide = int.Parse(((XmlElement)item[3]).GetAttribute("visible")) == 1;

            // The item at position i maps to key "item_(i+1)", so the first item becomes item_1. A
            // non-blank value overwrites an existing entry with that key.
            for (int i = 0; i < item.Count; i++)
            {
                XmlElement skb1 = (XmlElement)item[i].SelectSingleNode("skirtboard");
                if (skb1 != null)
                {
                    string _data_skb = skb1.GetAttribute("data3D");
                    if (!string.IsNullOrWhiteSpace(_data_skb))
                    {
                        string _key_item = "item_" + (i + 1);

                        if (this.data3D_skb.Keys.Contains(_key_item))
                        {
                            this.data3D_skb[_key_item] = _data_skb;
                        }
                        else
                        {
                            this.data3D_skb.Add(_key_item, _data_skb);
                        }
                    }

                    string _Info = skb1.GetAttribute("Info");
                    if (!string.IsNullOrWhiteSpace(_Info))
                    {
                        string _key_item = "item_" + (i + 1);

                        if (this.skb_Info.Keys.Contains(_key_item))
                        {
                            this.skb_Info[_key_item] = _Info;
                        }
                        else
                        {
                            this.skb_Info.Add(_key_item, _Info);
                        }
                        // The skirting Info is also passed to the scene, which requests the
                        // texture when the file is not available locally.
                        this.m_scene.New_DownLoadNotFile_ForTieTu(_Info);
                    }

                    String _isExist = skb1.GetAttribute("isExist");
                    if (!string.IsNullOrWhiteSpace(_isExist))
                    {
                        string _key_item = "item_" + (i + 1);

                        if (this.skb_Info.Keys.Contains(_key_item))
                        {
                            this.skb_isExist[_key_item] = _isExist;
                        }
                        else
                        {
                            this.skb_isExist.Add(_key_item, _isExist);
                        }
                    }

                    String _height = skb1.GetAttribute("height");
                    if (!string.IsNullOrWhiteSpace(_height))
                    {
                        string _key_item = "item_" + (i + 1);

                        if (this.skb_Info.Keys.Contains(_key_item))
                        {
                            this.skb_Height[_key_item] = _height;
                        }
                        else
                        {
                            this.skb_Height.Add(_key_item, _height);
                        }
                    }
                }

                XmlElement waist = (XmlElement)item[i].SelectSingleNode("waistline");
                if (waist != null)
                {
                    String _data_waish = waist.GetAttribute("data3D");
                    if (!string.IsNullOrWhiteSpace(_data_waish))
                    {
                        string _key_item = "item_" + (i + 1);

                        if (this.data3D_waish.Keys.Contains(_key_item))
                        {
                            this.data3D_waish[_key_item] = _data_waish;
                        }
                        else
                        {
                            this.data3D_waish.Add(_key_item, _data_waish);
                        }
                    }
                }

                XmlElement data3D = (XmlElement)item[i].SelectSingleNode("data3D");
                if (data3D != null)
                {
                    if (!string.IsNullOrWhiteSpace(data3D.InnerText))
                    {
                        string _key_item = "item_" + (i + 1);

                        if (this.data3D_item.Keys.Contains(_key_item))
                        {
                            this.data3D_item[_key_item] = data3D.InnerText;
                        }
                        else
                        {
                            this.data3D_item.Add(_key_item, data3D.InnerText);
                        }
                    }
                }

                String _item_Info = ((XmlElement)item[i]).GetAttribute("Info");
                if (!string.IsNullOrWhiteSpace(_item_Info))
                {
                    string _key_item = "item_" + (i + 1);

                    if (this.Item_Info.Keys.Contains(_key_item))
                    {
                        this.Item_Info[_key_item] = _item_Info;
                    }
                    else
                    {
                        this.Item_Info.Add(_key_item, _item_Info);
                    }
                    // The item's Info is resolved to an image path, which may start a download;
                    // the returned path is not stored.
                    this.New_SelectImgPath(_item_Info);
                }
            }

            // object2dSelf holds the DW offset, its type and the style name. An empty name keeps
            // the style set by the constructor ("外墙").
            XmlElement oe = (XmlElement)Module.SelectSingleNode("object2dSelf");
            this.m_dw = float.Parse(oe.GetAttribute("m_dw"));
            this.m_dwType = int.Parse(oe.GetAttribute("m_dwType"));
            String _Wallstyle = oe.GetAttribute("wallstyle");
            if (_Wallstyle != "")
            {
                this.m_systeminfo = this.m_scene.getsysteminfo();
                this.m_WallStyle = this.m_systeminfo.getWallStyle(_Wallstyle);
            }

            // Writes the resolved style name back into the source XML element.
            oe.SetAttribute("wallstyle", this.m_WallStyle.m_name);

            // Comma-separated door ids. An empty attribute adds nothing, because the loop breaks
            // before converting the single empty piece. "12,15" adds 12 and 15.
            XmlElement de = (XmlElement)oe.SelectSingleNode("door");
            String doorids = de.GetAttribute("doorids");
            string[] temp;//数组类型的result
            temp = doorids.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                if (de.GetAttribute("doorids") == "") { break; }
                int windowid = Convert.ToInt32(temp[i]);
                this.m_doorids.Add(windowid);
            }

            // Window ids sit on the first element named "balcony" and balcony ids on the second,
            // matching the order savetoxml writes them. SelectSingleNode returns the first of
            // these elements.
            XmlElement we = (XmlElement)oe.SelectSingleNode("balcony");
            String windowids = we.GetAttribute("windowids");
            string[] tempw;//数组类型的result
            tempw = windowids.Split(',');
            for (int i = 0; i < tempw.Length; i++)
            {
                if (we.GetAttribute("windowids") == "") { break; }
                int windowid = Convert.ToInt32(tempw[i]);
                this.m_windowids.Add(windowid);
            }

            XmlElement be = (XmlElement)oe.SelectNodes("balcony")[1];
            String balconyids = be.GetAttribute("balconyids");
            string[] tempb;//数组类型的result
            tempb = balconyids.Split(',');

            for (int i = 0; i < tempb.Length; i++)
            {
                if (be.GetAttribute("balconyids") == "") { break; }
                int windowid = Convert.ToInt32(tempb[i]);

                this.m_balconyids.Add(windowid);
            }
            // Saved outline points are restored as they are; DoorToPts is not run here.
            XmlNodeList NL = oe.SelectNodes("wallpt");

            for (int i = 0; i < NL.Count; i++)
            {
                this.m_doorpts.Add(PointTool.getPoint("pos", (XmlElement)NL[i], ','));
            }

            // GetAttribute returns an empty string for a missing attribute, so only an explicit
            // "1" marks a free-standing wall.
            String _isalone = wl.GetAttribute("IsAlone");
            if (_isalone != null && (_isalone == "1"))//单墙
            {
                this.N_WallType = WallType.CYNENOR_WALLTYPE_ALONEWALL;
            }

            // A wall becomes an arc only with flag "1" and a non-blank arcPoint. This is checked
            // after IsAlone, so the arc type wins when both are present. The arc data is then
            // recalculated through the arc point and both ends.
            String _flag = wl.GetAttribute("flag");
            if (!string.IsNullOrWhiteSpace(_flag) && _flag == "1")
            {
                String _arcPoint = wl.GetAttribute("arcPoint");
                if (!string.IsNullOrWhiteSpace(_arcPoint))
                {
                    this.N_WallType = WallType.Wall_Arc;
                    PointH arcPT = PointTool.getPoint("arcPoint", wl, ',');
                    New_ReCal_Arc_Wall(arcPT);
                }
            }

            // Runs last, once every corner is known, because isHit and the dimension labels read
            // the inner-face points it sets.
            this.VALLELIA_CalWallMinLength();

            return true;
        }

        public override XmlNode savetoxml(XmlDocument outdoc)
        {
            XmlElement xmlobj = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "object", "");
            base.SavetBaseXml(xmlobj);
            // Only pieces produced by N_SplicThisWall have a parent id, so ordinary walls carry no
            // ParentWallId attribute.
            if (N_ParentId != 0)
            {
                xmlobj.SetAttribute("ParentWallId", N_ParentId.ToString());
            }
            XmlElement wela = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "wall", "");
            xmlobj.AppendChild(wela);
            wela.SetAttribute("thickness", this.m_wallweigth.ToString());
            wela.SetAttribute("height", this.m_wallheigth.ToString());
            wela.SetAttribute("startPoint", PointTool.getPoint(this.m_start, ','));
            wela.SetAttribute("endPoint", PointTool.getPoint(this.m_end, ','));
            wela.SetAttribute("elev", this.m_elev.ToString());
            wela.SetAttribute("sharewall", this.m_sharewall.ToString());
            wela.SetAttribute("viewtype", this.m_viewtype.ToString());
            wela.SetAttribute("linewidth", this.m_linewidth.ToString());
            wela.SetAttribute("linecolor", RgbTool.getColor(this.m_linecolor));
            wela.SetAttribute("fillcolor", RgbTool.getColor(this.m_wallcolor));

            //判断是否单墙
            if (this.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
            {
                wela.SetAttribute("IsAlone", "1");
            }
            else if (N_WallType == WallType.Wall_Arc)
            {
                // Arc walls save only the flag and the arc point; loadfromxml recalculates the
                // circle data from them.
                wela.SetAttribute("flag", "1");
                wela.SetAttribute("arcPoint", PointTool.getPoint(N_ArcPoint, ','));
            }
            // Six vertices in ring order start1, end1, end, end2, start2, start. loadfromxml
            // relies on these positions.
            XmlElement wellines = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "walllines", "");
            xmlobj.AppendChild(wellines);
            XmlElement shape = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "shape", "");
            shape.SetAttribute("type", "quad");
            wellines.AppendChild(shape);

            XmlElement vertex1 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "vertex", "");
            vertex1.SetAttribute("pos", PointTool.getPoint(this.m_start1, ','));
            shape.AppendChild(vertex1);

            XmlElement vertex2 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "vertex", "");
            vertex2.SetAttribute("pos", PointTool.getPoint(this.m_end1, ','));
            shape.AppendChild(vertex2);

            XmlElement vertex3 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "vertex", "");
            vertex3.SetAttribute("pos", PointTool.getPoint(this.m_end, ','));
            shape.AppendChild(vertex3);

            XmlElement vertex4 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "vertex", "");
            vertex4.SetAttribute("pos", PointTool.getPoint(this.m_end2, ','));
            shape.AppendChild(vertex4);

            XmlElement vertex5 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "vertex", "");
            vertex5.SetAttribute("pos", PointTool.getPoint(this.m_start2, ','));
            shape.AppendChild(vertex5);

            XmlElement vertex6 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "vertex", "");
            vertex6.SetAttribute("pos", PointTool.getPoint(this.m_start, ','));
            shape.AppendChild(vertex6);



            // Four items follow: 1 is face 1 (start1→end1), 2 is face 2 (start2→end2), 3 is the
            // start cap and 4 is the end cap. Each item gets a skirtboard, a waistline and an
            // optional data3D child, filled from the dictionaries under keys item_1 to item_4.
            XmlElement item1 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "item", "");
            wellines.AppendChild(item1);
            item1.SetAttribute("type", "0");
            item1.SetAttribute("lineindex", "1");
            item1.SetAttribute("visible", "1");
            SetData3DXMLAttrValue(this.Item_Info, "item_1", item1, "Info");
            item1.SetAttribute("Sign", this.N_Sign_Xia.ToString());

            XmlElement bc1 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "curve", "");
            item1.AppendChild(bc1);
            bc1.SetAttribute("type", "line");
            bc1.SetAttribute("start", PointTool.getPoint(this.m_start1, ','));
            bc1.SetAttribute("end", PointTool.getPoint(this.m_end1, ','));

            XmlElement ele1 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "skirtboard", "");
            item1.AppendChild(ele1);
            ele1.SetAttribute("elev", "0");
            SetData3DXMLAttrValue(this.data3D_skb, "item_1", ele1);
            // Skirting height comes from skb_Height when it has a non-blank entry, otherwise from
            // the scene's m_SkbHeight. isExist defaults to "1" in the same way.
            Set_DicTioryValue_XMLAttrValue(this.skb_Height, "item_1", ele1, "height", m_scene.m_SkbHeight.ToString());

            Set_DicTioryValue_XMLAttrValue(this.skb_isExist, "item_1", ele1, "isExist", "1");
            SetData3DXMLAttrValue(this.skb_Info, "item_1", ele1, "Info");


            // Waistline values are fixed here (absent, height 120, elevation 1500); only its
            // data3D attribute comes from loaded data.
            XmlElement xian1 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "waistline", "");
            item1.AppendChild(xian1);
            xian1.SetAttribute("isExist", "0");
            xian1.SetAttribute("height", "120");
            xian1.SetAttribute("elev", "1500");
            SetData3DXMLAttrValue(this.data3D_waish, "item_1", xian1);

            // A data3D child is added only when data3D_item has non-blank text for item_1.
            SetData3DAddXML(this.data3D_item, "item_1", outdoc, item1);



            XmlElement item2 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "item", "");
            wellines.AppendChild(item2);
            item2.SetAttribute("type", "0");
            item2.SetAttribute("lineindex", "2");
            item2.SetAttribute("visible", "1");
            SetData3DXMLAttrValue(this.Item_Info, "item_2", item2, "Info");
            item2.SetAttribute("Sign", this.N_Sign_Shang.ToString());

            XmlElement bc2 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "curve", "");
            item2.AppendChild(bc2);
            bc2.SetAttribute("type", "line");
            bc2.SetAttribute("start", PointTool.getPoint(this.m_start2, ','));
            bc2.SetAttribute("end", PointTool.getPoint(this.m_end2, ','));

            XmlElement ele2 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "skirtboard", "");
            item2.AppendChild(ele2);
            ele2.SetAttribute("elev", "0");
            SetData3DXMLAttrValue(this.data3D_skb, "item_2", ele2);
            Set_DicTioryValue_XMLAttrValue(this.skb_Height, "item_2", ele2, "height", m_scene.m_SkbHeight.ToString());
            Set_DicTioryValue_XMLAttrValue(this.skb_isExist, "item_2", ele2, "isExist", "1");
            SetData3DXMLAttrValue(this.skb_Info, "item_2", ele2, "Info");

            XmlElement xian2 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "waistline", "");
            item2.AppendChild(xian2);
            xian2.SetAttribute("isExist", "0");
            xian2.SetAttribute("height", "120");
            xian2.SetAttribute("elev", "1500");
            SetData3DXMLAttrValue(this.data3D_waish, "item_2", xian2);

            SetData3DAddXML(this.data3D_item, "item_2", outdoc, item2);



            XmlElement item3 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "item", "");
            wellines.AppendChild(item3);
            item3.SetAttribute("type", "1");
            item3.SetAttribute("lineindex", "3");
            // Cap visibility is written from m_LeftSide. loadfromxml reads it back from this
            // item's position.
            item3.SetAttribute("visible", this.m_LeftSide ? "1" : "0");
            SetData3DXMLAttrValue(this.Item_Info, "item_3", item3, "Info");

            XmlElement bc3 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "curve", "");
            item3.AppendChild(bc3);
            bc3.SetAttribute("type", "line");
            bc3.SetAttribute("start", PointTool.getPoint(this.m_start1, ','));
            bc3.SetAttribute("end", PointTool.getPoint(this.m_start2, ','));

            XmlElement ele3 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "skirtboard", "");
            item3.AppendChild(ele3);
            // isExist is written up to three times and the last write wins. The final value is the
            // skb_isExist entry when it is non-blank, otherwise the left-cap flag.
            ele3.SetAttribute("isExist", this.m_LeftSide ? "1" : "0");
            SetData3DXMLAttrValue(this.data3D_skb, "item_3", ele3);
            if (this.skb_isExist.Keys.Contains("item_3"))
            {
                Set_DicTioryValue_XMLAttrValue(this.skb_isExist, "item_3", ele3, "isExist", "1");
            }
            else
            {
                ele3.SetAttribute("isExist", this.m_LeftSide ? "1" : "0");
            }

            Set_DicTioryValue_XMLAttrValue(this.skb_Height, "item_3", ele3, "height", m_scene.m_SkbHeight.ToString());
            SetData3DXMLAttrValue(this.skb_Info, "item_3", ele3, "Info");
            SetData3DXMLAttrValue(this.skb_isExist, "item_3", ele3, "isExist");



            XmlElement xian3 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "waistline", "");
            item3.AppendChild(xian3);
            xian3.SetAttribute("isExist", "0");
            xian3.SetAttribute("height", "120");
            xian3.SetAttribute("elev", "1500");
            SetData3DXMLAttrValue(this.data3D_waish, "item_3", xian3);

            SetData3DAddXML(this.data3D_item, "item_3", outdoc, item3);



            XmlElement item4 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "item", "");
            wellines.AppendChild(item4);
            item4.SetAttribute("type", "1");
            item4.SetAttribute("lineindex", "4");
            item4.SetAttribute("visible", this.m_RightSide ? "1" : "0");
            SetData3DXMLAttrValue(this.Item_Info, "item_4", item4, "Info");

            XmlElement bc4 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "curve", "");
            item4.AppendChild(bc4);
            bc4.SetAttribute("type", "line");
            bc4.SetAttribute("start", PointTool.getPoint(this.m_end1, ','));
            bc4.SetAttribute("end", PointTool.getPoint(this.m_end2, ','));

            XmlElement ele4 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "skirtboard", "");
            item4.AppendChild(ele4);
            // This height of 120 is overwritten further down by the skb_Height entry or by
            // m_SkbHeight.
            ele4.SetAttribute("height", "120");
            ele4.SetAttribute("elev", "0");
            SetData3DXMLAttrValue(this.data3D_skb, "item_4", ele4);
            if (this.skb_isExist.Keys.Contains("item_4"))
            {
                Set_DicTioryValue_XMLAttrValue(this.skb_isExist, "item_4", ele4, "isExist", "1");
            }
            else
            {
                ele4.SetAttribute("isExist", this.m_RightSide ? "1" : "0");
            }
            Set_DicTioryValue_XMLAttrValue(this.skb_Height, "item_4", ele4, "height", m_scene.m_SkbHeight.ToString());
            SetData3DXMLAttrValue(this.skb_Info, "item_4", ele4, "Info");
            SetData3DXMLAttrValue(this.skb_isExist, "item_4", ele4, "isExist");

            XmlElement xian4 = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "waistline", "");
            item4.AppendChild(xian4);
            xian4.SetAttribute("isExist", "0");
            xian4.SetAttribute("height", "120");
            xian4.SetAttribute("elev", "1500");
            SetData3DXMLAttrValue(this.data3D_waish, "item_4", xian4);

            SetData3DAddXML(this.data3D_item, "item_4", outdoc, item4);



            XmlElement oe = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "object2dSelf", "");
            xmlobj.AppendChild(oe);
            oe.SetAttribute("m_dw", this.m_dw.ToString());
            oe.SetAttribute("m_dwType", this.m_dwType.ToString());
            // The style name is skipped when no style is set; loadfromxml then keeps its
            // constructor default.
            if (this.m_WallStyle != null) oe.SetAttribute("wallstyle", this.m_WallStyle.m_name);



            XmlElement de = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "door", "");
            oe.AppendChild(de);
            string doorids = "";
            // Ids are joined with commas and no trailing comma, by checking for the list's last
            // element. Doors with ids 12 and 15 give "12,15". Null entries are skipped.
            foreach (DOOR d in this.m_doorlist)
            {
                if (d == null) { continue; }
                if (d == this.m_doorlist[this.m_doorlist.Count - 1]) { doorids = doorids + d.getObjectID(); }
                else { doorids = doorids + d.getObjectID() + ","; }
            }
            de.SetAttribute("doorids", doorids);


            // Window ids go on an element named "balcony" that comes before the balcony-id
            // element; loadfromxml depends on this order.
            XmlElement we = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "balcony", "");
            oe.AppendChild(we);
            string w_id = "";
            foreach (WINDOW w in this.m_windowlist)
            {
                if (w == this.m_windowlist[this.m_windowlist.Count - 1]) { w_id = w_id + w.getObjectID(); }
                else { w_id = w_id + w.getObjectID() + ","; }
            }
            we.SetAttribute("windowids", w_id);

            XmlElement be = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "balcony", "");
            oe.AppendChild(be);
            string bw_id = "";
            foreach (BALCONY b in this.m_balconylist)
            {
                if (b == this.m_balconylist[this.m_balconylist.Count - 1]) { bw_id = bw_id + b.getObjectID(); }
                else { bw_id = bw_id + b.getObjectID() + ","; }
            }
            be.SetAttribute("balconyids", bw_id);

            // The current outline points are written as they are, one wallpt per point, and
            // loadfromxml restores them without rebuilding.
            foreach (PointH p in this.m_doorpts)
            {
                XmlElement xmlw = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "wallpt", "");
                xmlw.SetAttribute("pos", PointTool.getPoint(p, ','));

                oe.AppendChild(xmlw);
            }

            return xmlobj;
        }

        /// <summary>
        /// 得到可以连接此墙开始或者结束点的墙
        /// </summary>
        /// <param name="curpoint"></param>
        /// <param name="allwall"></param>
        /// <returns></returns>
        public List<Wall> VALLELIA_GetWallByPoint(PointH curpoint, List<Wall> allwall)
        {
            // Walls are matched with Equals on their start or end, and each match is marked as a
            // side effect: Y_StartOrEnd and Y_StarOrEnd_Point are set on the wall itself. A wall
            // is listed once even if passed in twice.
            List<Wall> temp = new List<Wall>();
            foreach (Wall w in allwall)
            {
                if (w.getStartpoint().Equals(curpoint))
                {
                    w.Y_StartOrEnd = true;
                    w.Y_StarOrEnd_Point = w.getEndpoint();
                    if (!temp.Contains(w))
                    {
                        temp.Add(w);
                    }

                }
                else if (w.getEndpoint().Equals(curpoint))
                {
                    w.Y_StartOrEnd = false;
                    w.Y_StarOrEnd_Point = w.getStartpoint();
                    if (!temp.Contains(w))
                    {
                        temp.Add(w);
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// Writes "data3D" only when the key exists with a non-blank value; otherwise the element
        /// keeps whatever it already had.
        /// </summary>
        public void SetData3DXMLAttrValue(Dictionary<string, string> allvalue, string key, XmlElement xml)
        {
            if (allvalue.Keys.Contains(key) && !string.IsNullOrWhiteSpace(allvalue[key]))
            {
                xml.SetAttribute("data3D", allvalue[key]);
            }

        }
        /// <summary>
        /// Same rule with a chosen attribute name. savetoxml calls it after an earlier write, so a
        /// stored value replaces the default.
        /// </summary>
        public void SetData3DXMLAttrValue(Dictionary<string, string> allvalue, string key, XmlElement xml, string attributename)
        {
            if (allvalue.Keys.Contains(key) && !string.IsNullOrWhiteSpace(allvalue[key]))
            {
                xml.SetAttribute(attributename, allvalue[key]);
            }
        }

        /// <summary>
        /// Always writes the attribute: the stored value when it is non-blank, otherwise
        /// default_value.
        /// </summary>
        public void Set_DicTioryValue_XMLAttrValue(Dictionary<string, string> allvalue, string key, XmlElement xml, string attributename, string default_value)
        {
            if (allvalue.Keys.Contains(key) && !string.IsNullOrWhiteSpace(allvalue[key]))
            {
                xml.SetAttribute(attributename, allvalue[key]);
            }
            else
            {
                xml.SetAttribute(attributename, default_value);
            }
        }

        /// <summary>
        /// Adds a data3D child when the key has non-blank text. The text is read from data3D_item,
        /// which is also the dictionary every call in this class passes.
        /// </summary>
        public void SetData3DAddXML(Dictionary<string, string> allvalue, string key, XmlDocument outdoc, XmlElement xml)
        {
            if (allvalue.Keys.Contains(key) && !string.IsNullOrWhiteSpace(allvalue[key]))
            {
                XmlElement data3D_s = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "data3D", "");
                data3D_s.InnerText = data3D_item[key];
                xml.AppendChild(data3D_s);
            }
        }

        public override void draw()
        {
            // Uses the scene's shared Graphics, which is not disposed here, unlike in DrawWin.
            this.m_g = this.m_scene.getGraphics();
            this.inDraw();
        }

        public override void New_DrawSmallMap(Graphics smallgrap, PointH center)
        {
            // Straight walls draw their outline with the line colour at width 10. Arc walls reuse
            // the pen with the fill grey and the wall thickness.
            Color co = this.m_linecolor;
            Pen p = new Pen(co, 10);
            SolidBrush item = new SolidBrush(Color.FromArgb(102, 102, 102));
            if (this.N_WallType == WallType.Wall_Arc)
            {

                float f = this.N_ArcPoint.N_Radius;
                float size = f * 2f;
                // A radius of zero or less would give an empty ellipse box, so nothing is drawn
                // and both GDI objects are released before returning.
                if (f <= 0f || size <= 0f)
                {
                    p.Dispose();
                    item.Dispose();
                    return;
                }
                float left = this.N_ArcPoint.N_RCenterPT.X - f;
                float top = this.N_ArcPoint.N_RCenterPT.Y - f;

                p.Color = item.Color;
                p.Width = this.wallwidth;
                p.SetLineCap(System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round,
                                                            System.Drawing.Drawing2D.DashCap.Round);
                // The circle's bounding square has side 2r around N_RCenterPT, and N_StartAng and
                // N_EndAng are passed as DrawArc's start and sweep angles.
                smallgrap.DrawArc(p, left, top, size, size, N_ArcPoint.N_StartAng, N_ArcPoint.N_EndAng);
            }
            else
            {
                // The outline runs start1, end1, end, end2, start2, start and back to start1. The
                // centreline ends are part of it, so a corner pushed out by a join is included.
                List<PointF> ps = new List<PointF>();

                ps.Add(this.m_start1);
                ps.Add(this.m_end1);
                ps.Add(this.m_end);
                ps.Add(this.m_end2);
                ps.Add(this.m_start2);
                ps.Add(this.m_start);
                ps.Add(ps[0]);

                using (GraphicsPath g = new GraphicsPath())
                {
                    g.AddLines(ps.ToArray());
                    smallgrap.FillPath(item, g);
                }


                smallgrap.DrawLines(p, ps.ToArray());
            }
            p.Dispose();
            item.Dispose();
        }

        private void inDraw()
        {
            /*
               当某中小原因，对象数据不对的时侯，程序不应该直接退出导致
               无法使用，而应该在不正确之前程序正确使用
            */

            try
            {
                // Any exception is recorded through New_AddExceptionObject and not rethrown, so a
                // wall with bad data does not stop the scene from being drawn.
                this.draw(this.m_g);
            }
            catch (Exception)
            {
                m_scene.New_AddExceptionObject(this);
            }

        }

        public override void DrawHouseImage(Graphics graph)
        {
            // Draws straight onto the given Graphics, without the exception guard that inDraw
            // adds.
            this.draw(graph);
        }

        private Graphics draw(Graphics g)
        {
            // A zero-length centreline or any NaN or infinite corner (testPoint returns true for
            // such points) counts as a broken wall.
            float length = (float)(ScenseBase.CalTool.GetLineLength(m_start, m_end));
            if (length == 0 || testPoint(m_start1) || testPoint(m_end1) || testPoint(m_end) || testPoint(m_end2) || testPoint(m_start2) || testPoint(m_start))
            {
                if (this == null)
                {
                    return g;
                }
                if (m_scene.getcurhouse() == null)
                {
                    return g;
                }
                // A broken wall that belongs to the current house is removed from it, its length
                // label is hidden, and WallOperate.ReCalAll recalculates the remaining walls. The
                // method then returns null instead of g.
                if (m_scene.getcurhouse().getWallList(true).Contains(this))
                {
                    this.m_scene.getcurhouse().delObject(this);
                    this.m_textline.Visible = false;
                    this.m_textline.m_IsAddTxtLine = false;
                    this.m_textline.showtxt.Visible = false;
                    WallOperate wod = new WallOperate();
                    wod.setScene(m_scene);
                    wod.ReCalAll();
                }
                return null;
            }
            if (g == null)
            {
                return g;
            }


            Pen borederPen = this.m_scene.draw_Color.GetWall_Border_Color(this.isSelected(), this.m_scene.New_ShowInsertBackImg);
            SolidBrush fillBrush = this.m_scene.draw_Color.GetWall_Fill_Color(this.isSelected(), this.m_scene.New_ShowInsertBackImg);
            // Free-standing walls get their own fill: semi-transparent orange while a background
            // image is shown, light grey otherwise.
            if (this.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
            {
                if (m_scene.New_ShowInsertBackImg)
                {
                    fillBrush = new SolidBrush(Color.FromArgb(150, 255, 165, 0));
                }
                else
                {
                    fillBrush = new SolidBrush(Color.FromArgb(190, 190, 190));
                }
            }
            if (this.N_WallType == WallType.Wall_Arc)
            {

                // Arc walls are drawn as one thick arc in grey, or blue when selected. The pen
                // width equals the wall thickness and the line caps are round.
                Pen bp = new Pen(Color.FromArgb(102, 102, 102));
                if (this.isSelected())
                {
                    bp = new Pen(Color.FromArgb(0, 153, 255));
                }
                float fAngleRadius = this.N_ArcPoint.N_Radius;

                float size = fAngleRadius * 2f;
                float left = this.N_ArcPoint.N_RCenterPT.X - fAngleRadius;
                float top = this.N_ArcPoint.N_RCenterPT.Y - fAngleRadius;

                bp.Width = this.wallwidth;
                bp.SetLineCap(System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round,
                                                            System.Drawing.Drawing2D.DashCap.Round);
                g.DrawArc(bp, left, top, size, size, N_ArcPoint.N_StartAng, N_ArcPoint.N_EndAng);
                bp.Dispose();
            }
            else
            {
                // Straight walls fill the six-point outline and then stroke it with the border pen
                // from draw_Color.
                List<PointF> ps = new List<PointF>();

                ps.Add(this.m_start1);
                ps.Add(this.m_end1);
                ps.Add(this.m_end);
                ps.Add(this.m_end2);
                ps.Add(this.m_start2);
                ps.Add(this.m_start);
                ps.Add(ps[0]);

                using (GraphicsPath g2 = new GraphicsPath())
                {
                    g2.AddLines(ps.ToArray());
                    g.FillPath(fillBrush, g2);
                }
                g.DrawLines(borederPen, ps.ToArray());
            }
            fillBrush.Dispose();
            borederPen.Dispose();
            return g;
        }

        #region N_CalWall
        public void drawDimension()
        {
            if (this.m_g == null)
            {
                return;
            }
            // The inner-face points are recalculated before use, so inside mode always measures
            // the current faces.
            VALLELIA_CalWallMinLength();
            if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
            {

                m_textline.startPt = m_start;
                m_textline.endPt = m_end;

                double length1 = ScenseBase.CalTool.GetLineLength(this.m_start1, this.m_end1);
                double length2 = ScenseBase.CalTool.GetLineLength(this.m_start2, this.m_end2);

                // The label goes beyond the longer face: face 1 when it is at least one unit
                // longer than face 2, otherwise face 2. The position is the face end plus twice
                // (face end − centre end). For end (100,0) and end1 (100,10) this gives (100,30).
                if (length1 >= length2 + 1)
                {
                    m_textline.positionPt = new PointH(m_end1.X + (m_end1.X - this.m_end.X) * 2, m_end1.Y + (m_end1.Y - this.m_end.Y) * 2);
                }
                else
                {
                    m_textline.positionPt = new PointH(m_end2.X + (m_end2.X - this.m_end.X) * 2, m_end2.Y + (m_end2.Y - this.m_end.Y) * 2);
                }
            }
            else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
            {
                // Inside mode measures between copies of the projected inner-face ends, and always
                // places the label beyond face 1.
                m_textline.startPt = Get_VALLELIAInStart();
                m_textline.endPt = Get_VALLELIAInEnd();
                m_textline.positionPt = new PointH(m_end1.X + (m_end1.X - this.m_end.X) * 2, m_end1.Y + (m_end1.Y - this.m_end.Y) * 2);
            }
            m_textline.DimSelect();

            m_textline.draw();
        }

        public void New_ReCalWallData()
        {
            // The centre has to be updated first, because New_Fill_Arc_Wall reads N_Center.
            this.New_CalCenter();
            this.New_Fill_Arc_Wall();
        }
        /// <summary>
        /// 计算墙体的标注信息
        /// </summary>
        /// <param name="iscenter">是否按照中心线进行计算</param>
        public void New_CalWallDim(bool iscenter = false)
        {
            // On the first call the label is created and its text box is hooked to
            // New_InPutUpWall. Each call then hides the label; New_SetShowDim shows it again.
            if (m_textline == null)
            {
                m_textline = new TextLine(m_scene, "textline");
                m_textline.showtxt.KeyUp += New_InPutUpWall;

            }
            this.New_SetShowDim(false, false);
            if (this.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL || this.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
            {
                if (iscenter)
                {
                    m_textline.startPt = getStartpoint();
                    m_textline.endPt = getEndpoint();
                }
                else
                {
                    // Without iscenter the label spans the shortest face span projected onto the
                    // centreline, so in that mode it reads as the inner length.
                    VALLELIA_CalWallMinLength();
                    m_textline.startPt = Get_VALLELIAInStart();
                    m_textline.endPt = Get_VALLELIAInEnd();
                }
                m_textline.positionPt = new PointH(m_end1.X + (m_end1.X - this.m_end.X) * 2, m_end1.Y + (m_end1.Y - this.m_end.Y) * 2);
                m_textline.DimSelect();
            }
            if (this.N_WallType == WallType.Wall_Arc)
            {
                // Arc walls are labelled from the arc point to the chord midpoint N_Center, which
                // is the arc's rise, with the label placed halfway along.
                this.New_CalCenter();
                m_textline.startPt = this.N_ArcPoint.Clone();
                m_textline.endPt = this.N_Center.Clone();

                m_textline.positionPt = ScenseBase.CalTool.GetPointCenter(m_textline.startPt, m_textline.endPt);
                m_textline.DimSelect();
            }

        }
        /// <summary>
        /// 创建两侧墙线的标注
        /// </summary>
        public void New_TxtLine()
        {
            // Creates each face label only once, and hooks it to its own Enter handler:
            // showtxt_Shang_KeyUp for face 2, showtxt_Xia_KeyUp for face 1.
            if (this.txtLine_Shang == null)
            {
                this.txtLine_Shang = new TextLine(m_scene, "textline");
                this.txtLine_Shang.showtxt.KeyUp += showtxt_Shang_KeyUp;
            }
            if (this.txtLine_Xia == null)
            {
                this.txtLine_Xia = new TextLine(m_scene, "textline");
                this.txtLine_Xia.showtxt.KeyUp += showtxt_Xia_KeyUp;
            }
        }

        /// <summary>
        /// Enter on the face-1 label changes the length of the last clicked straight wall. The
        /// difference between the typed value and face 1's length is turned into a shift along this
        /// wall's direction. The clicked wall is moved by that shift from its centre and its labels
        /// are redrawn. Non-numeric text is refused with a message.
        /// </summary>
        private void showtxt_Xia_KeyUp(object sender, KeyEventArgs e)
        {
            // Only free-standing or arc clicked walls are ignored; the clicked wall must be a
            // general wall.
            if (e.KeyCode == Keys.Return)
            {
                if (this.VALLELIAMouseClickWallOperate != null && this.VALLELIAMouseClickWall != null && this.VALLELIAMouseClickWall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL)
                {
                    m_scene.YYF_AddShowGrandPoints(null);
                    TextBox t = (TextBox)sender;
                    float str;
                    if (!float.TryParse(t.Text, out str))
                    {
                        MessageBox.Show("输入数值异常,请重新输入");
                        return;
                    }
                    double forlength1 = ScenseBase.CalTool.GetLineLength(this.m_start1, this.m_end1);
                    // Example: face 1 measures 3000 and the user types 3200, so 200 is passed to
                    // Get_PointMovePoint. The direction goes from end toward start when
                    // Y_StartOrEnd is set, otherwise from start toward end, and the resulting
                    // offset is added to the clicked wall's centre.
                    float subLenght1 = (float)(str - forlength1);

                    float move_x1 = 0;
                    float move_y1 = 0;


                    if (Y_StartOrEnd)
                    {
                        ScenseBase.CalTool.Get_PointMovePoint(this.getEndpoint(), this.getStartpoint(), subLenght1, ref move_x1, ref move_y1);
                    }
                    else
                    {
                        ScenseBase.CalTool.Get_PointMovePoint(this.getStartpoint(), this.getEndpoint(), subLenght1, ref move_x1, ref move_y1);
                    }

                    PointH newend1 = new PointH(this.VALLELIAMouseClickWall.N_Center.X + move_x1,
                        this.VALLELIAMouseClickWall.N_Center.Y + move_y1);
                    this.VALLELIAMouseClickWallOperate.VALLELIA_NewWallMove(this.VALLELIAMouseClickWall.N_Center, newend1, this.VALLELIAMouseClickWall);
                    this.VALLELIAMouseClickWallOperate.SetDim(this.VALLELIAMouseClickWall, true);
                    m_scene.draw();
                }
            }
        }

        /// <summary>
        /// Same as showtxt_Xia_KeyUp but measured against face 2 (start2 to end2), the face shown
        /// by txtLine_Shang.
        /// </summary>
        private void showtxt_Shang_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (this.VALLELIAMouseClickWallOperate != null && this.VALLELIAMouseClickWall != null &&
                    this.VALLELIAMouseClickWall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL)
                {
                    m_scene.YYF_AddShowGrandPoints(null);
                    TextBox t = (TextBox)sender;
                    float str;
                    if (!float.TryParse(t.Text, out str))
                    {
                        MessageBox.Show("输入数值异常,请重新输入");
                        return;
                    }
                    double forlength1 = ScenseBase.CalTool.GetLineLength(this.m_start2, this.m_end2);
                    float subLenght1 = (float)(str - forlength1);

                    float move_x1 = 0;
                    float move_y1 = 0;


                    if (Y_StartOrEnd)
                    {
                        ScenseBase.CalTool.Get_PointMovePoint(this.getEndpoint(), this.getStartpoint(), subLenght1, ref move_x1, ref move_y1);
                    }
                    else
                    {
                        ScenseBase.CalTool.Get_PointMovePoint(this.getStartpoint(), this.getEndpoint(), subLenght1, ref move_x1, ref move_y1);
                    }

                    PointH newend1 = new PointH(this.VALLELIAMouseClickWall.N_Center.X + move_x1,
                        this.VALLELIAMouseClickWall.N_Center.Y + move_y1);
                    this.VALLELIAMouseClickWallOperate.VALLELIA_NewWallMove(this.VALLELIAMouseClickWall.N_Center, newend1, this.VALLELIAMouseClickWall);
                    this.VALLELIAMouseClickWallOperate.SetDim(this.VALLELIAMouseClickWall, true);
                    m_scene.draw();
                }
            }
        }

        public void New_Set_Out_Norman_WallDim(bool isshow, bool showText)
        {
            this.New_TxtLine();
            if (this.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL || this.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
            {
                // Two probe points are made on opposite sides of the centreline midpoint from
                // Cal_LineCenterPoint's offset for 300. A face's label is only shown when the
                // probe on its side lies inside the current house's ground.
                PointF rotatePt = ScenseBase.CalTool.Cal_LineCenterPoint(m_start, m_end, 300);//计算旋转点
                PointH centerPt = ScenseBase.CalTool.GetPointCenter(m_start, m_end);
                PointF shang_sPt = new PointF(centerPt.X - rotatePt.X, centerPt.Y + rotatePt.Y);
                PointF xia_sPt = new PointF(centerPt.X + rotatePt.X, centerPt.Y - rotatePt.Y);
                Boolean i = m_scene.getcurhouse().New_TestPointInGround(shang_sPt);
                if (i == true)
                {

                    this.txtLine_Shang.startPt = this.getstart2point();
                    this.txtLine_Shang.endPt = this.getend2point();
                    this.txtLine_Shang.positionPt = new PointH(m_end2.X + (m_end2.X - this.m_end.X) * 2, m_end2.Y + (m_end2.Y - this.m_end.Y) * 2);
                    this.txtLine_Shang.DimSelect();

                    this.txtLine_Shang.Visible = isshow;
                    this.txtLine_Shang.m_IsAddTxtLine = showText;
                    this.txtLine_Shang.showtxt.Visible = showText;
                    this.txtLine_Shang.New_TxtBox_ShowMyContext = false;
                    if (isshow)
                    {
                        m_scene.AddTempObject(txtLine_Shang);
                    }

                }
                // When both face pairs differ only in Y (a horizontal wall) or only in X (a
                // vertical wall), the method stops here, so only the face-2 label can be set. For
                // example (0,0)–(100,0) with start1 (0,10) and start2 (0,−10) stops here.
                float tt0 = this.m_start1.X - this.m_start2.X;
                float tt1 = this.m_end1.X - this.m_end2.X;
                float tt2 = this.m_start1.Y - this.m_start2.Y;
                float tt3 = this.m_end1.Y - this.m_end2.Y;
                if ((tt0 == 0 && tt1 == 0) || (tt3 == 0 && tt2 == 0))
                {
                    return;
                }
                Boolean j = m_scene.getcurhouse().New_TestPointInGround(xia_sPt);

                if (j == true)
                {

                    // Face 1 is labelled beyond its end, at end1 + 2·(end1 − end), the same
                    // placement New_CalWallDim uses.
                    this.txtLine_Xia.startPt = this.getstart1point();
                    this.txtLine_Xia.endPt = this.getend1point();
                    this.txtLine_Xia.positionPt = new PointH(m_end1.X + (m_end1.X - this.m_end.X) * 2, m_end1.Y + (m_end1.Y - this.m_end.Y) * 2);

                    this.txtLine_Xia.DimSelect();

                    this.txtLine_Xia.Visible = isshow;
                    this.txtLine_Xia.m_IsAddTxtLine = showText;
                    this.txtLine_Xia.showtxt.Visible = showText;
                    this.txtLine_Xia.New_TxtBox_ShowMyContext = false;
                    if (isshow)
                    {
                        m_scene.AddTempObject(txtLine_Xia);
                    }
                }
            }

        }

        /// <summary>
        /// 显示或者隐藏墙体标注信息
        /// </summary>
        /// <param name="isshow"></param>
        public void New_SetShowDim(bool isshow, bool showText)
        {
            // Does nothing when m_textline has not been created yet. Showing the label also
            // registers it as a scene temp object so it gets drawn.
            if (m_textline != null)
            {
                m_textline.Visible = isshow;
                m_textline.m_IsAddTxtLine = showText;
                m_textline.showtxt.Visible = showText;
                m_textline.New_TxtBox_ShowMyContext = false;
                if (isshow)
                {
                    this.m_scene.AddTempObject(m_textline);
                }
            }
        }

        #region N_VALLELIA_墙的计算
        /// <summary>
        /// 计算到接触面最小的那一条墙
        /// </summary>
        /// <returns></returns>
        public double VALLELIA_CalWallMinLength()
        {
            // Six candidate spans are measured: each full face, and four spans cut where the other
            // face's ends project onto a face with GetClosePt. The smallest one gives the
            // inner-face ends.
            double lengthWay1_1 = ScenseBase.CalTool.GetLineLength(m_start1, m_end1);
            double lengthWay2_2 = ScenseBase.CalTool.GetLineLength(m_start2, m_end2);

            PointH closeWay1_2Point = ScenseBase.CalTool.GetClosePt(m_start1, m_end1, m_end2, true);
            double way1_2 = ScenseBase.CalTool.GetLineLength(m_start1, closeWay1_2Point);

            PointH closeWay2_2_1Point = ScenseBase.CalTool.GetClosePt(m_start2, m_end2, m_start1, true);
            double way2_2_1 = ScenseBase.CalTool.GetLineLength(closeWay2_2_1Point, m_end2);

            PointH closeWay2_2_2Point = ScenseBase.CalTool.GetClosePt(m_start2, m_end2, m_end1, true);
            double way2_1 = ScenseBase.CalTool.GetLineLength(m_start2, closeWay2_2_2Point);

            PointH closeWay1_1Point = ScenseBase.CalTool.GetClosePt(m_start1, m_end1, m_start2, true);
            double way1_1 = ScenseBase.CalTool.GetLineLength(closeWay1_1Point, m_end1);

            // Ties resolve through the >= comparisons and then the equality chain, which tests
            // face 1 first. Example: face 1 of length 100, face 2 of length 120 and every cut span
            // over 100 picks face 1's two ends.
            double lastResultLength = lengthWay1_1;
            if (lastResultLength >= lengthWay2_2)
            {
                lastResultLength = lengthWay2_2;
            }
            if (lastResultLength >= way1_2)
            {
                lastResultLength = way1_2;
            }
            if (lastResultLength >= way2_2_1)
            {
                lastResultLength = way2_2_1;
            }
            if (lastResultLength >= way2_1)
            {
                lastResultLength = way2_1;
            }
            if (lastResultLength >= way1_1)
            {
                lastResultLength = way1_1;
            }
            if (lastResultLength == lengthWay1_1)
            {
                VALLELIA_InStart = m_start1.Clone();
                VALLELIA_InEnd = m_end1.Clone();
            }
            else if (lastResultLength == lengthWay2_2)
            {
                VALLELIA_InStart = m_start2.Clone();
                VALLELIA_InEnd = m_end2.Clone();
            }
            else if (lastResultLength == way1_2)
            {
                VALLELIA_InStart = m_start1.Clone();
                VALLELIA_InEnd = closeWay1_2Point.Clone();
            }
            else if (lastResultLength == way2_2_1)
            {
                VALLELIA_InStart = closeWay2_2_1Point.Clone();
                VALLELIA_InEnd = m_end2.Clone();
            }
            else if (lastResultLength == way2_1)
            {
                VALLELIA_InStart = m_start2.Clone();
                VALLELIA_InEnd = closeWay2_2_2Point.Clone();
            }
            else if (lastResultLength == way1_1)
            {
                VALLELIA_InStart = closeWay1_1Point.Clone();
                VALLELIA_InEnd = m_end1.Clone();
            }

            // Both chosen ends are projected onto the centreline, so VALLELIA_InStart and
            // VALLELIA_InEnd lie on start–end and their distance, which is returned, is measured
            // along the wall.
            VALLELIA_InStart = ScenseBase.CalTool.GetClosePt(getStartpoint(), getEndpoint(), VALLELIA_InStart, true);
            VALLELIA_InEnd = ScenseBase.CalTool.GetClosePt(getStartpoint(), getEndpoint(), VALLELIA_InEnd, true);
            return ScenseBase.CalTool.GetLineLength(VALLELIA_InStart, VALLELIA_InEnd);
        }
        #endregion
        #endregion

        /// <summary>
        /// Builds a triangle at endPt from two points mSize away at angle ±15 degrees, after the
        /// angle is turned by 180 degrees and folded into −180..180, and fills it in red on m_g.
        /// </summary>
        private void drawarrow(PointH startPt, PointH endPt, float mSize, float angle, Color linecolor)
        {
            PointH arrowPt = new PointH();
            angle += 180;
            if (angle > 180)
            {
                angle = angle - 360;
            }
            //得到箭头的顶点~  
            arrowPt = new PointH(
                        endPt.X + mSize * (float)Math.Cos((angle * Math.PI) / 360),
                        startPt.Y - mSize * (float)Math.Sin((angle * Math.PI) / 360));
            //箭头左边  
            PointH arrowLCPt = new PointH(
                        endPt.X + mSize * (float)Math.Cos(((angle + 15) * Math.PI) / 180),
                        endPt.Y - mSize * (float)Math.Sin(((angle + 15) * Math.PI) / 180));
            //箭头右边  
            PointH arrowRCPt = new PointH(
                        endPt.X + mSize * (float)Math.Cos(((angle - 15) * Math.PI) / 180),
                        endPt.Y - mSize * (float)Math.Sin(((angle - 15) * Math.PI) / 180));
            GraphicsPath g2 = new GraphicsPath();
            PointF[] ps = new PointF[3];
            ps[0] = endPt;
            ps[1] = arrowLCPt;
            ps[2] = arrowRCPt;
            g2.AddLines(ps);
            var tt = new Region(g2);
            m_g.FillRegion(Brushes.Red, tt);
        }

        #region N_AddWall
        public override RectangleF getRect()
        {
            // Arc walls with a positive radius are bounded by the drawn arc itself, via
            // GraphicsPath.GetBounds. Other walls use the box around all six corners.
            if (this.N_WallType == WallType.Wall_Arc)
            {
                float fAngleRadius = this.N_ArcPoint.N_Radius;

                float size = fAngleRadius * 2f;
                if (fAngleRadius > 0 || size > 0)
                {
                    float left = this.N_ArcPoint.N_RCenterPT.X - fAngleRadius;
                    float top = this.N_ArcPoint.N_RCenterPT.Y - fAngleRadius;

                    GraphicsPath g = new GraphicsPath();
                    g.AddArc(left, top, size, size, N_ArcPoint.N_StartAng, N_ArcPoint.N_EndAng);
                    RectangleF rf1 = g.GetBounds();
                    g.Dispose();
                    return rf1;
                }
            }
            RectangleF rf = CalTool.GetPointRect(new List<PointH> { m_start, m_end, m_start1, m_start2, m_end1, m_end2 });


            return rf;
        }

        public void InwallMove(POINT_TYPE type = POINT_TYPE.POINT_NO)
        {

            // Nothing moves when DW is zero or negative, or when the centreline has no length.
            if (DW <= 0)
            {
                return;
            }
            else
            {
                m_walllength = (float)CalTool.GetLineLength(m_start, m_end);
                if (m_walllength <= 0)
                {
                    return;
                }
                float v_move = 0;
                switch (DWType)
                {
                    case 0: v_move = DW; break;
                    case 1: v_move = 0; break;
                    case 2: v_move = -DW; break;
                }
                // The faces move to t/2 + v and t/2 − v from the centreline, with v taken from
                // DWType. Example: (0,0)–(100,0), t = 20, DW = 5, DWType 0: start1 = (0,5) and
                // start2 = (0,−15). The body is still 20 thick but sits 5 toward face 2.
                float x = m_wallweigth / 2;
                PointH ss = m_start.Clone();
                PointH se = m_end.Clone();
                float x1 = -(se.Y - ss.Y) * (x + v_move) / m_walllength;
                float y1 = -(se.X - ss.X) * (x + v_move) / m_walllength;

                float x2 = -(se.Y - ss.Y) * (x - v_move) / m_walllength;
                float y2 = -(se.X - ss.X) * (x - v_move) / m_walllength;
                // POINT_NO rebuilds both ends; POINT_START or POINT_END rebuilds only that end, as
                // FillWall needs.
                if (type == POINT_TYPE.POINT_START || type == POINT_TYPE.POINT_NO)
                {
                    m_start1 = new PointH(ss.X + x2, ss.Y - y2);
                    m_start2 = new PointH(ss.X - x1, ss.Y + y1);
                }
                if (type == POINT_TYPE.POINT_END || type == POINT_TYPE.POINT_NO)
                {
                    m_end2 = new PointH(se.X - x1, se.Y + y1);
                    m_end1 = new PointH(se.X + x2, se.Y - y2);
                }
            }

        }

        #region N_Fill_Wall


        /// <summary>
        /// 根据墙的类型计算出墙所对应的中心线和 墙线起末点坐标信息
        /// </summary>
        public void FillWall(bool bStart)
        {
            // Rebuilds only the start pair or only the end pair, leaving the other end's corners
            // as a join left them. A zero-length centreline returns at once.
            this.m_wallangle = CalTool.GetLineAngle(this.m_start, this.m_end) * 180 / (float)Math.PI;
            this.m_walllength = (float)CalTool.GetLineLength(this.m_start, this.m_end);
            if (this.m_walllength <= 0)
            {
                return;
            }
            // Offsets for (0,0)–(100,0) with thickness 20: x = 0 and y = −10, so start1 = (0,10)
            // and start2 = (0,−10). Face 1 gets (−dy, dx)·t/(2L) and face 2 the opposite.
            float x = -(this.m_end.Y - this.m_start.Y) * this.m_wallweigth / (this.m_walllength * 2);
            float y = -(this.m_end.X - this.m_start.X) * this.m_wallweigth / (this.m_walllength * 2);

            if (bStart)
            {
                this.m_start1 = new PointH(this.m_start.X + x, this.m_start.Y - y);
                this.m_start2 = new PointH(this.m_start.X - x, this.m_start.Y + y);
            }
            else
            {
                this.m_end2 = new PointH(this.m_end.X - x, this.m_end.Y + y);
                this.m_end1 = new PointH(this.m_end.X + x, this.m_end.Y - y);
            }
            this.New_CalCenter();
            if (this.DW > 0)
            {
                if (bStart)
                {
                    InwallMove(POINT_TYPE.POINT_START);
                }
                else
                {
                    InwallMove(POINT_TYPE.POINT_END);
                }
            }
        }

        /// <summary>
        /// Treats face 1 as given and derives the centreline half a thickness toward face 2, then
        /// face 2 a further half. Face 1 (0,10)–(100,10) with thickness 20 gives the centreline
        /// (0,0)–(100,0) and face 2 at y = −10.
        /// </summary>
        public void Fill_In_Wall()
        {
            this.m_wallangle = CalTool.GetLineAngle(this.m_start1, this.m_end1) * 180 / (float)Math.PI;
            this.m_walllength = (float)CalTool.GetLineLength(this.m_start1, this.m_end1);

            float x = -(this.m_end1.Y - this.m_start1.Y) * this.m_wallweigth / (this.m_walllength * 2);
            float y = -(this.m_end1.X - this.m_start1.X) * this.m_wallweigth / (this.m_walllength * 2);
            this.m_start = new PointH(this.m_start1.X - x, this.m_start1.Y + y);
            this.m_end = new PointH(this.m_end1.X - x, this.m_end1.Y + y);
            this.m_start2 = new PointH(this.m_start.X - x, this.m_start.Y + y);
            this.m_end2 = new PointH(this.m_end.X - x, this.m_end.Y + y);

            this.New_CalCenter();
            if (this.DW > 0)
            {
                InwallMove();
            }
        }
        /// <summary>
        /// Rebuilds both faces symmetrically from the centreline and then applies any DW shift. The
        /// walls added by VALLELIAAddWall rely on this, and isHit uses it to repair invalid
        /// corners. There is no zero-length guard.
        /// </summary>
        public void Fill_Center_Wall()
        {
            this.m_wallangle = CalTool.GetLineAngle(this.m_start, this.m_end) * 180 / (float)Math.PI;
            this.m_walllength = (float)CalTool.GetLineLength(this.m_start, this.m_end);

            // Same offsets as FillWall, but both ends are rebuilt, then the centre is updated and
            // any DW shift is applied.
            float x = -(this.m_end.Y - this.m_start.Y) * this.m_wallweigth / (this.m_walllength * 2);
            float y = -(this.m_end.X - this.m_start.X) * this.m_wallweigth / (this.m_walllength * 2);
            this.m_start2 = new PointH(this.m_start.X - x, this.m_start.Y + y);
            this.m_end2 = new PointH(this.m_end.X - x, this.m_end.Y + y);
            this.m_start1 = new PointH(this.m_start.X + x, this.m_start.Y - y);
            this.m_end1 = new PointH(this.m_end.X + x, this.m_end.Y - y);

            this.New_CalCenter();
            if (this.DW > 0)
            {
                InwallMove();
            }
        }

        public void New_ReCal_Arc_Wall(PointH arcPT)
        {
            // Only arc walls are changed. The coordinates are copied into the existing N_ArcPoint
            // object so references to it stay valid, and SetOutCricle is called with the arc point
            // and both ends. draw, getRect and New_Fill_Arc_Wall later read the radius, centre and
            // angles from N_ArcPoint.
            if (this.N_WallType == WallType.Wall_Arc)
            {
                this.N_ArcPoint.X = arcPT.X;
                this.N_ArcPoint.Y = arcPT.Y;
                CalToolArc.SetOutCricle(this.N_ArcPoint, this.m_start, m_end);
            }
        }

        public void New_Fill_Arc_Wall()
        {
            this.m_walllength = (float)CalTool.GetLineLength(this.m_start, this.m_end);

            if (this.N_WallType == WallType.Wall_Arc)
            {
                // The arc point is first moved to its nearest point on the line through the chord
                // midpoint N_Center and a second point offset from it by Cal_LineCenterPoint's
                // result for 500, and the circle is recomputed.
                PointH centerPT = this.N_Center;
                PointF next_center_move = ScenseBase.CalTool.Cal_LineCenterPoint(getStartpoint(), getEndpoint(), 500);

                PointH next_centerPT = new PointH(this.N_Center.X + next_center_move.X, this.N_Center.Y - next_center_move.Y);
                PointH closePT = ScenseBase.CalTool.GetClosePt(centerPT, next_centerPT, this.N_ArcPoint, true);

                this.N_ArcPoint.X = closePT.X;
                this.N_ArcPoint.Y = closePT.Y;

                CalToolArc.SetOutCricle(this.N_ArcPoint, this.m_start, this.m_end);

                float nR = this.N_ArcPoint.N_Radius;
                PointF centerF = this.N_ArcPoint.N_RCenterPT;

                // Face points come from Get_PointMovePoint, which is given the circle centre, each
                // of start, end and arc point, and the radius minus or plus half the thickness. A
                // radius of 1000 with thickness 20 puts the faces at 990 and 1010.
                float px = wallwidth / 2;

                PointF CR_Move1Pf = ScenseBase.CalTool.Get_PointMovePoint(centerF, m_start, nR - px);
                PointF CR_Move0Pf = ScenseBase.CalTool.Get_PointMovePoint(centerF, m_start, nR + px);

                PointF CR_Move2Pf = ScenseBase.CalTool.Get_PointMovePoint(centerF, m_end, nR - px);
                PointF CR_Move3Pf = ScenseBase.CalTool.Get_PointMovePoint(centerF, m_end, nR + px);

                PointF CR_Move4Pf = ScenseBase.CalTool.Get_PointMovePoint(centerF, N_ArcPoint, nR - px);
                PointF CR_Move5Pf = ScenseBase.CalTool.Get_PointMovePoint(centerF, N_ArcPoint, nR + px);

                PointF next_center_move2 = ScenseBase.CalTool.Cal_LineCenterPoint(getStartpoint(), getEndpoint(), 100);
                PointH next_centerPT2 = new PointH(this.N_Center.X + next_center_move2.X, this.N_Center.Y - next_center_move2.Y);
                double sa = ScenseBase.CalTool.GetLineLength(centerPT, N_ArcPoint);
                double dsa = ScenseBase.CalTool.GetLineLength(next_centerPT2, N_ArcPoint);

                // The side test compares the arc point's distance from N_Center with its distance
                // from a second offset point (100). If the first is at least 100 larger, face 2
                // takes the smaller radius and face 1 the larger; otherwise they swap. The face
                // arc points follow the same faces.
                if (sa >= dsa + 100)
                {
                    this.m_start2 = new PointH(CR_Move1Pf.X, CR_Move1Pf.Y);
                    this.m_start1 = new PointH(CR_Move0Pf.X, CR_Move0Pf.Y);

                    this.m_end2 = new PointH(CR_Move2Pf.X, CR_Move2Pf.Y);
                    this.m_end1 = new PointH(CR_Move3Pf.X, CR_Move3Pf.Y);

                    this.N_ArcPoint_1.X = CR_Move5Pf.X;
                    this.N_ArcPoint_1.Y = CR_Move5Pf.Y;

                    this.N_ArcPoint_2.X = CR_Move4Pf.X;
                    this.N_ArcPoint_2.Y = CR_Move4Pf.Y;
                }
                else
                {
                    this.m_start2 = new PointH(CR_Move0Pf.X, CR_Move0Pf.Y);
                    this.m_start1 = new PointH(CR_Move1Pf.X, CR_Move1Pf.Y);

                    this.m_end2 = new PointH(CR_Move3Pf.X, CR_Move3Pf.Y);
                    this.m_end1 = new PointH(CR_Move2Pf.X, CR_Move2Pf.Y);

                    this.N_ArcPoint_1.X = CR_Move4Pf.X;
                    this.N_ArcPoint_1.Y = CR_Move4Pf.Y;

                    this.N_ArcPoint_2.X = CR_Move5Pf.X;
                    this.N_ArcPoint_2.Y = CR_Move5Pf.Y;
                }

                // Each face gets its own circle through its two end points and its arc point.
                CalToolArc.SetOutCricle(this.N_ArcPoint_1, m_start1, m_end1);
                CalToolArc.SetOutCricle(this.N_ArcPoint_2, m_start2, m_end2);
            }
            else
            {
                // Straight walls get the symmetric faces of Fill_Center_Wall, without the centre
                // update and the DW shift.
                this.m_wallangle = CalTool.GetLineAngle(this.m_start, this.m_end) * 180 / (float)Math.PI;
                float x = -(this.m_end.Y - this.m_start.Y) * this.m_wallweigth / (this.m_walllength * 2);
                float y = -(this.m_end.X - this.m_start.X) * this.m_wallweigth / (this.m_walllength * 2);
                this.m_start2 = new PointH(this.m_start.X - x, this.m_start.Y + y);
                this.m_end2 = new PointH(this.m_end.X - x, this.m_end.Y + y);
                this.m_start1 = new PointH(this.m_start.X + x, this.m_start.Y - y);
                this.m_end1 = new PointH(this.m_end.X + x, this.m_end.Y - y);
            }

        }
        #endregion
        #region N_LinkWall
        /// <summary>
        /// 连接墙
        /// </summary>
        /// <param name="wall"></param>
        public void LinkWall(Wall wall)
        {
            // The caps are cleared where the walls meet (this wall's start cap, the other wall's
            // end cap) before connectWall trims the corners. A null wall does nothing.
            if (wall != null)
            {
                this.setLeftSide(false);
                wall.setRightSide(false);
                this.connectWall(wall);
            }
        }

        public void LinetoWall(Wall wall)
        {
            // Rebuilds the faces by writing into the existing corner objects instead of replacing
            // them, so anyone holding the objects from getstart1point and the like sees the new
            // values. Then it links like LinkWall.
            this.m_wallangle = CalTool.GetLineAngle(this.m_start, this.m_end) * 180 / (float)Math.PI;
            this.m_walllength = (float)CalTool.GetLineLength(this.m_start, this.m_end);

            float x = -(this.m_end.Y - this.m_start.Y) * this.m_wallweigth / (this.m_walllength * 2);
            float y = -(this.m_end.X - this.m_start.X) * this.m_wallweigth / (this.m_walllength * 2);
            this.m_start2.X = this.m_start.X - x;
            this.m_start2.Y = this.m_start.Y + y;
            this.m_end2.X = this.m_end.X - x;
            this.m_end2.Y = this.m_end.Y + y;

            this.m_start1.X = this.m_start.X + x;
            this.m_start1.Y = this.m_start.Y - y;
            this.m_end1.X = this.m_end.X + x;
            this.m_end1.Y = this.m_end.Y - y;

            if (wall != null)
            {
                this.setLeftSide(false);
                wall.setRightSide(false);
                this.connectWall(wall);
            }
        }

        public void YYFconnectWall(Wall w2, PointH center)
        {
            // The angle between the centrelines is converted to degrees and rounded. 0 means the
            // walls continue in line, so one wall's end triple is copied onto the other and no
            // crossing is needed.
            float ang = CalTool.Get2LineAngle(w2.getStartpoint(), w2.getEndpoint(), getStartpoint(), getEndpoint()) * 180 / (float)Math.PI;

            if (Math.Round(ang) == 0) //斜率相同 意味着是连续的墙
            {
                // Which end of each wall is at the junction is decided by comparing its face
                // corners with center: a match at start1 or start2 means the start end, anything
                // else means the end end.
                if (w2.getstart1point() == center || w2.getstart2point() == center)
                {
                    w2.setstart1point(getstart1point());
                    w2.setstartPoint(getStartpoint());
                    w2.setstart2point(getstart2point());

                }
                else
                {
                    w2.setend1point(getend1point());
                    w2.setendPoint(getEndpoint());
                    w2.setend2point(getend2point());
                }
            }
            else
            {
                PointH start1CrossPt = new PointH();
                // Corners are crossings of like with like: face 1 with face 1, centreline with
                // centreline, face 2 with face 2. This assumes both walls have face 1 on the same
                // side of the corner.
                ScenseBase.CalTool.Get2LineCrossPt(this.getstart1point(),
                                  this.getend1point(),
                                  w2.getstart1point(),
                                  w2.getend1point(), true, ref start1CrossPt);

                PointH startCrossPt = new PointH();
                ScenseBase.CalTool.Get2LineCrossPt(this.getStartpoint(),
                              this.getEndpoint(),
                              w2.getStartpoint(),
                              w2.getEndpoint(), true, ref startCrossPt);

                PointH start2CrossPt = new PointH();
                ScenseBase.CalTool.Get2LineCrossPt(this.getstart2point(),
                              this.getend2point(),
                              w2.getstart2point(),
                              w2.getend2point(), true, ref start2CrossPt);

                if (w2.getstart1point() == center || w2.getstart2point() == center)
                {
                    w2.setstart1point(start1CrossPt);
                    w2.setstartPoint(startCrossPt);
                    w2.setstart2point(start2CrossPt);

                }
                else
                {
                    w2.setend1point(start1CrossPt);
                    w2.setendPoint(startCrossPt);
                    w2.setend2point(start2CrossPt);
                }

                if (getstart1point() == center || getstart2point() == center)
                {
                    setstart1point(start1CrossPt);
                    setstartPoint(startCrossPt);
                    setstart2point(start2CrossPt);
                }
                else
                {
                    setend1point(start1CrossPt);
                    setendPoint(startCrossPt);
                    setend2point(start2CrossPt);
                }
            }
        }

        /// <summary>
        /// 判断该点是否为起末端点
        /// </summary>
        /// <param name="center">特定点</param>
        /// <returns>是否为起末端点</returns>
        public bool DeteCtionIsHeadOrTail(PointH center)
        {
            // Returns true when center equals any start point (centre, face 1 or face 2). Every
            // other case, end points included, returns false.
            if (this.getStartpoint() == center || this.getstart1point() == center || this.getstart2point() == center)
            {
                return true;
            }
            else if (this.getend1point() == center || this.getend2point() == center || this.getEndpoint() == center)
            {
                return false;
            }
            return false;
        }

        public void connectWall(Wall w2, bool isoutwall)
        {
            // Same logic as the overload below, except that the mitre branch also moves both
            // centreline ends to the crossing of the centrelines. isoutwall is not read.
            float ang = CalTool.Get2LineAngle(w2.getStartpoint(), w2.getEndpoint(), getStartpoint(), getEndpoint()) * 180 / (float)Math.PI;
            if (getwallstyle().m_name != w2.getwallstyle().m_name && ang < 5)
            {
                Wall innerwall = null;
                Wall outerwall = null;

                if (w2.getwallstyle().m_name == "内墙")
                {
                    innerwall = w2;
                    outerwall = this;
                }
                else
                {
                    innerwall = this;
                    outerwall = w2;
                }
                POINT_TYPE pointtype = innerwall.PointType(this.getStartpoint());

                if (pointtype == POINT_TYPE.POINT_START)
                {
                    innerwall.FillWall(true);
                    innerwall.setLeftSide(false);
                }
                else
                {
                    innerwall.FillWall(false);
                    innerwall.setRightSide(false);
                }

                pointtype = outerwall.PointType(this.getStartpoint());

                if (pointtype == POINT_TYPE.POINT_START)
                {
                    outerwall.FillWall(true);
                    outerwall.setLeftSide(true);
                }
                else
                {
                    outerwall.FillWall(false);
                    outerwall.setRightSide(true);
                }
            }
            else if (ang == 0)
            {
                w2.setend1point(this.getstart1point().Clone());
                w2.setend2point(this.getstart2point().Clone());
            }
            else
            {
                PointH p2 = new PointH();
                PointH L1p1 = new PointH(this.getstart2point().X, this.getstart2point().Y);
                PointH L1p2 = new PointH(this.getend2point().X, this.getend2point().Y);
                PointH L2p1 = new PointH(w2.getstart2point().X, w2.getstart2point().Y);
                PointH L2p2 = new PointH(w2.getend2point().X, w2.getend2point().Y);
                CalTool.Get2LineCrossPt(L1p1, L1p2, L2p1, L2p2, true, ref p2);

                PointH p3 = new PointH();
                PointH L1p3 = new PointH(this.getStartpoint().X, this.getStartpoint().Y);
                PointH L1p4 = new PointH(this.getEndpoint().X, this.getEndpoint().Y);
                PointH L2p3 = new PointH(w2.getStartpoint().X, w2.getStartpoint().Y);
                PointH L2p4 = new PointH(w2.getEndpoint().X, w2.getEndpoint().Y);
                CalTool.Get2LineCrossPt(L1p3, L1p4, L2p3, L2p4, true, ref p3);

                PointH p4 = new PointH();
                PointH L1p5 = new PointH(this.getstart1point().X, this.getstart1point().Y);
                PointH L1p6 = new PointH(this.getend1point().X, this.getend1point().Y);
                PointH L2p5 = new PointH(w2.getstart1point().X, w2.getstart1point().Y);
                PointH L2p6 = new PointH(w2.getend1point().X, w2.getend1point().Y);
                CalTool.Get2LineCrossPt(L1p5, L1p6, L2p5, L2p6, true, ref p4);

                this.setstart2point(p2.Clone());
                this.setstartPoint(p3.Clone());
                this.setstart1point(p4.Clone());
                w2.setend2point(p2.Clone());
                w2.setendPoint(p3.Clone());
                w2.setend1point(p4.Clone());
            }

        }

        public void connectWall(Wall w2)
        {
            // When the styles differ and the angle in degrees is below 5, the wall styled "内墙" (or
            // this wall, if w2 is not) is treated as inner. At the end touching this wall's start,
            // the inner wall's end is rebuilt square with its cap hidden, and the outer wall's end
            // is rebuilt square with its cap shown.
            float ang = CalTool.Get2LineAngle(w2.getStartpoint(), w2.getEndpoint(), getStartpoint(), getEndpoint()) * 180 / (float)Math.PI;
            if (getwallstyle().m_name != w2.getwallstyle().m_name && ang < 5)
            {
                Wall innerwall = null;
                Wall outerwall = null;

                if (w2.getwallstyle().m_name == "内墙")
                {
                    innerwall = w2;
                    outerwall = this;
                }
                else
                {
                    innerwall = this;
                    outerwall = w2;
                }
                POINT_TYPE pointtype = innerwall.PointType(this.getStartpoint());

                if (pointtype == POINT_TYPE.POINT_START)
                {
                    innerwall.FillWall(true);
                    innerwall.setLeftSide(false);
                }
                else
                {
                    innerwall.FillWall(false);
                    innerwall.setRightSide(false);
                }

                pointtype = outerwall.PointType(this.getStartpoint());

                if (pointtype == POINT_TYPE.POINT_START)
                {
                    outerwall.FillWall(true);
                    outerwall.setLeftSide(true);
                }
                else
                {
                    outerwall.FillWall(false);
                    outerwall.setRightSide(true);
                }
            }
            else if (ang == 0)
            {
                w2.setend1point(this.getstart1point().Clone());
                w2.setend2point(this.getstart2point().Clone());
            }
            else
            {
                // Otherwise a mitre: the crossings of the two face-2 lines and the two face-1
                // lines become this wall's start corners and w2's end corners. This assumes w2's
                // end meets this wall's start.
                PointH p2 = new PointH();
                PointH L1p1 = new PointH(this.getstart2point().X, this.getstart2point().Y);
                PointH L1p2 = new PointH(this.getend2point().X, this.getend2point().Y);
                PointH L2p1 = new PointH(w2.getstart2point().X, w2.getstart2point().Y);
                PointH L2p2 = new PointH(w2.getend2point().X, w2.getend2point().Y);
                CalTool.Get2LineCrossPt(L1p1, L1p2, L2p1, L2p2, true, ref p2);

                PointH p3 = new PointH();
                PointH L1p3 = new PointH(this.getstart1point().X, this.getstart1point().Y);
                PointH L1p4 = new PointH(this.getend1point().X, this.getend1point().Y);
                PointH L2p3 = new PointH(w2.getstart1point().X, w2.getstart1point().Y);
                PointH L2p4 = new PointH(w2.getend1point().X, w2.getend1point().Y);
                CalTool.Get2LineCrossPt(L1p3, L1p4, L2p3, L2p4, true, ref p3);

                this.setstart2point(p2.Clone());
                this.setstart1point(p3.Clone());
                w2.setend2point(p2.Clone());
                w2.setend1point(p3.Clone());
            }
        }
        #endregion
        #endregion

        //第一次和最后一次的点信息记录和清除
        #region P_FirstAndLastPoint
        public void setlastpoint()
        {
            // Copies values into the m_e snapshot objects. resetlastpoint writes them back into
            // the live corners in place, so setlastpoint must have run first or the end returns to
            // the snapshot's default values.
            this.m_e.X = this.m_end.X;
            this.m_e.Y = this.m_end.Y;
            this.m_e1.X = this.m_end1.X;
            this.m_e1.Y = this.m_end1.Y;
            this.m_e2.X = this.m_end2.X;
            this.m_e2.Y = this.m_end2.Y;
        }

        public void resetlastpoint()
        {
            this.m_end.X = this.m_e.X;
            this.m_end.Y = this.m_e.Y;
            this.m_end1.X = this.m_e1.X;
            this.m_end1.Y = this.m_e1.Y;
            this.m_end2.X = this.m_e2.X;
            this.m_end2.Y = this.m_e2.Y;
        }

        public void setfirstpoint()
        {
            // Start-side counterpart of setlastpoint. Move and Exchange call both snapshot
            // methods, so after those calls the snapshot equals the current state.
            this.m_s.X = this.m_start.X;
            this.m_s.Y = this.m_start.Y;
            this.m_s1.X = this.m_start1.X;
            this.m_s1.Y = this.m_start1.Y;
            this.m_s2.X = this.m_start2.X;
            this.m_s2.Y = this.m_start2.Y;
        }

        public void resetfirstpoint()
        {
            this.m_start.X = this.m_s.X;
            this.m_start.Y = this.m_s.Y;
            this.m_start1.X = this.m_s1.X;
            this.m_start1.Y = this.m_s1.Y;
            this.m_start2.X = this.m_s2.X;
            this.m_start2.Y = this.m_s2.Y;
        }
        #endregion

        #region N_WallPointSet
        public void setstartPoint(PointH point)
        {
            // Stores a copy, so later changes to the caller's point do not move the wall. It also
            // refreshes LeftPt, which direct assignments to m_start skip.
            this.m_start = point.Clone();
            this.leftPt = new PointH(point.X, point.Y);
        }

        public PointH getStartpoint()
        {
            return this.m_start;
        }

        public void setendPoint(PointH point)
        {
            this.m_end = point.Clone();
            this.rightPt = new PointH(point.X, point.Y);
        }

        public PointH getEndpoint()
        {
            return this.m_end;
        }

        public void setend1point(PointH point)
        {
            // The face setters store copies too, while the matching getters return the live
            // objects.
            this.m_end1 = point.Clone();
        }

        public void setend2point(PointH point)
        {
            this.m_end2 = point.Clone();
        }

        public void setstart1point(PointH point)
        {
            this.m_start1 = point.Clone();
        }

        public void setstart2point(PointH point)
        {
            this.m_start2 = point.Clone();
        }

        public PointH getend1point()
        {
            return this.m_end1;
        }

        public PointH getend2point()
        {
            return this.m_end2;
        }

        public PointH getstart1point()
        {
            return this.m_start1;
        }

        public PointH getstart2point()
        {
            return this.m_start2;
        }
        #endregion

        #region N_LeftAndRightSide
        public void setLeftSide(bool state)
        {
            this.m_LeftSide = state;
        }

        public void setRightSide(bool state)
        {
            this.m_RightSide = state;
        }

        public bool getLeftSide()
        {
            return this.m_LeftSide;
        }

        public bool getRightSide()
        {
            return this.m_RightSide;
        }
        #endregion

        #region N_Move旋转平移之类
        /// <summary>
        /// Intentionally empty override; walls move only through the two-point overload below.
        /// </summary>
        public override void Move(PointH p)
        {
        }

        public override void Move(PointH center, PointH p)
        {
            #region N_ZhengWall
            // Translation by p − center: with center (0,0) and p (10,5), the point (100,0) becomes
            // (110,5). CalVectorPoint returns new objects, so the corners are replaced, while the
            // outline points below are changed in place.
            this.m_start = this.CalVectorPoint(center, p, this.m_start);
            this.m_end = this.CalVectorPoint(center, p, this.m_end);
            this.m_start1 = this.CalVectorPoint(center, p, this.m_start1);
            this.m_start2 = this.CalVectorPoint(center, p, this.m_start2);
            this.m_end1 = this.CalVectorPoint(center, p, this.m_end1);
            this.m_end2 = this.CalVectorPoint(center, p, this.m_end2);
            // Snapshots are retaken after moving, so a later reset returns to the moved position
            // rather than the old one.
            this.setlastpoint();
            this.setfirstpoint();
            #endregion
            #region N_MoveObject
            foreach (PointH pd in this.m_doorpts)
            {
                PointH nPt = this.CalVectorPoint(center, p, pd);
                pd.X = nPt.X;
                pd.Y = nPt.Y;
            }
            #endregion
        }
        #region N_Mirror
        /// <summary>
        /// 镜像
        /// </summary>
        /// <param name="center"></param>
        /// <param name="mirrortype"></param>
        public override void mirror(PointH center, Mirror_Type mirrortype = Mirror_Type.POINT)
        {
            // Every point, the outline points and the arc point are mirrored by cal.mirror. Then
            // start and end are swapped in each pair, because a mirror flips which side of the
            // start→end direction face 1 lies on and reversing the direction puts it back on the
            // (−dy, dx) side.
            cal.mirror(center, m_start, mirrortype);
            cal.mirror(center, m_end, mirrortype);
            cal.mirror(center, m_start1, mirrortype);
            cal.mirror(center, m_start2, mirrortype);
            cal.mirror(center, m_end1, mirrortype);
            cal.mirror(center, m_end2, mirrortype);
            foreach (PointH pd in this.m_doorpts)
            {
                cal.mirror(center, pd, mirrortype);
            }
            cal.SwapPoint(m_start, m_end);
            cal.SwapPoint(m_start1, m_end1);
            cal.SwapPoint(m_start2, m_end2);
            cal.mirror(center, N_ArcPoint, mirrortype);
            // Arc walls recompute their circle from the mirrored arc point and ends.
            if (this.N_WallType == WallType.Wall_Arc)
            {
                this.New_ReCal_Arc_Wall(this.N_ArcPoint);
            }
        }
        #endregion
        /// <summary>
        /// 旋转
        /// </summary>
        /// <param name="center"></param>
        /// <param name="angle"></param>
        public override void rotate(PointH center, float angle)
        {
            // Rotates all six corners and the outline points by angle around center with
            // cal.Angle.
            cal.Angle(center, angle, m_start);
            cal.Angle(center, angle, m_end);
            cal.Angle(center, angle, m_start1);
            cal.Angle(center, angle, m_start2);
            cal.Angle(center, angle, m_end1);
            cal.Angle(center, angle, m_end2);
            foreach (PointH pd in this.m_doorpts)
            {
                cal.Angle(center, angle, pd);
            }
        }
        public void New_Rotate(PointH center, float angle)
        {
            // Rotates only the centreline and the outline points. The faces are left as they were,
            // so they need rebuilding from the centreline afterwards, for example with
            // Fill_Center_Wall.
            cal.Angle(center, angle, m_start);
            cal.Angle(center, angle, m_end);

            foreach (PointH pd in this.m_doorpts)
            {
                cal.Angle(center, angle, pd);
            }
        }

        public PointH CalVectorPoint(PointH Vectstart, PointH Vectend, PointH startPt)
        {
            // Returns startPt translated by the vector Vectstart→Vectend as a new object. For
            // Vectstart (0,0), Vectend (10,5) and startPt (3,3) the result is (13,8).
            PointH p = new PointH();
            p.X = startPt.X + Vectend.X - Vectstart.X;
            p.Y = startPt.Y + Vectend.Y - Vectstart.Y;

            return p;
        }
        #endregion

        #region N_数值相关的处理
        public float getwalllength()
        {
            // Centreline length only; arc walls also return their chord length here.
            float w = (float)CalTool.GetLineLength(this.m_start, this.m_end);

            return w;
        }

        public void setwallweight(float wallweight)
        {
            m_wallweigth = wallweight;
        }

        public float getwallweight()
        {
            return m_wallweigth;
        }
        public float getwallheight()
        {
            return m_wallheigth;
        }
        #endregion

        public void addDoor(CXMTDOOR.DOOR door)
        {
            // Null and already listed doors are ignored. Adding does not rebuild the outline;
            // DoorToPts must be called for the hole to appear.
            if (door == null)
            {
                return;
            }
            if (this.m_doorlist.Contains(door))
            {
                return;
            }
            this.m_doorlist.Add(door);
        }

        public void addWindow(CYNENORWindow.WINDOW window)
        {
            if (this.m_windowlist.Contains(window))
            {
                return;
            }
            this.m_windowlist.Add(window);
        }
        public void addBalcony(CYNENORBalcony.BALCONY balcony)
        {
            if (this.m_balconylist.Contains(balcony))
            {
                return;
            }
            this.m_balconylist.Add(balcony);
        }

        public void RemoveDoor(CXMTDOOR.DOOR door)
        {
            // Removing rebuilds the whole outline with DoorToPts, so the removed opening's hole
            // disappears at once.
            this.m_doorlist.Remove(door);
            this.DoorToPts();
        }

        public void RemoveWindow(CYNENORWindow.WINDOW window)
        {
            this.m_windowlist.Remove(window);
            this.DoorToPts();
        }
        public void RemoveBalcony(CYNENORBalcony.BALCONY balcony)
        {
            this.m_balconylist.Remove(balcony);
            this.DoorToPts();
        }

        /// <summary>
        /// 关于墙的6个固定点与门、窗、推拉门的3个固定点数组的关系：Points[0].start2  Points[1].start  Points[2].start1  Points[3].end2  Points[4].end Points[5].end1
        /// 在Points数组中，有起点start2、start、start1的点均为奇数点；终点end2、end、end1的点均为偶数点
        /// 将门、窗、推拉门的3个固定点Point[0].Start2  Point[1].StartPt  Point[2].Start1
        /// 插入到墙体的点集中; 插入tempP(门、窗、推拉门亦或是墙体的点集)；
        ///     {    第一步： 计算插入墙的start2点在墙体点集中的n是奇数或者偶数
        ///                 计算插入墙的end2点在墙体点集中的n是奇数或者偶数
        /// 将多个墙的起点和门、窗、推拉门的点集数组插入到墙的点集时，需要按插入墙的点调用计算
        /// </summary>
        public void DoorToPts()
        {
            #region 门窗推拉门插洞                 
            // The outline starts as the wall's start triple and end triple, each as face 2,
            // centre, face 1. Openings are then spliced in one at a time, doors first, then
            // windows, then balconies.
            this.m_doorpts.Clear();//清空墙体的点集信息
            this.m_doorpts.Add(this.m_start2.Clone());
            this.m_doorpts.Add(this.m_start.Clone());
            this.m_doorpts.Add(this.m_start1.Clone());
            this.m_doorpts.Add(this.m_end2.Clone());
            this.m_doorpts.Add(this.m_end.Clone());
            this.m_doorpts.Add(this.m_end1.Clone());
            int startIndex = 0;
            int endIndex = 0;
            for (int i = 0; i < this.m_doorlist.Count; i++)
            {
                // Each triple index j marks a segment from the centre point at j+1 to the one at
                // j+4. The segment holding the opening's start or end is found by distance from
                // the wall's start point. The tests include both ends, so a point exactly on a
                // boundary matches the later segment.
                for (int _j = 0; _j < this.m_doorpts.Count - 3; _j += 3)
                {
                    float length1 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorpts[_j + 1]);//墙集合点中和起点最小的多段线的一端 
                    float length2 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorlist[i].startPt);//插入门时的起点到和墙起点最小的多段线的一端
                    float length3 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorlist[i].endPt);//插入门时的终点到和墙起点最小的多段线的一端
                    float length4 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorpts[_j + 4]);//墙集合点中和起点最小的多段线的另一端
                    if (length2 >= length1 && length2 <= length4)
                    {
                        startIndex = _j;
                    }
                    if (length3 >= length1 && length3 <= length4)
                    {
                        endIndex = _j;
                    }
                }
                // Segments at even j (0, 6, 12 …) are solid wall and those at odd j (3, 9 …) are
                // existing holes. First door on a bare wall: both indices are 0, nothing is
                // removed, and its six points go to 3–8, pushing the end triple to 9.
                if (startIndex % 2 == 0 && endIndex % 2 == 0)
                {
                    // Removes the (endIndex − startIndex)/3 triples that lie between the two
                    // segments, so an opening covering older ones merges them into one hole.
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_doorlist[i].getstart2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_doorlist[i].startPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_doorlist[i].getstart1point().Clone());

                    this.m_doorpts.Insert(startIndex + 6, this.m_doorlist[i].getend2point().Clone());
                    this.m_doorpts.Insert(startIndex + 7, this.m_doorlist[i].endPt.Clone());
                    this.m_doorpts.Insert(startIndex + 8, this.m_doorlist[i].getend1point().Clone());
                }
                else if (startIndex % 2 == 0 && endIndex % 2 != 0)
                {
                    // Start in solid wall, end inside an existing hole: only the start triple is
                    // inserted, which extends that hole backwards.
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_doorlist[i].getstart2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_doorlist[i].startPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_doorlist[i].getstart1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 == 0)
                {
                    // Start inside a hole, end in solid wall: only the end triple is inserted,
                    // which extends the hole forwards.
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_doorlist[i].getend2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_doorlist[i].endPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_doorlist[i].getend1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 != 0)
                {
                    // Both ends inside holes: the triples in between are removed and nothing is
                    // inserted, joining the holes.
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                }
            }
            // Windows use the same splice on the outline as left by the doors. startIndex and
            // endIndex carry over between loops and are not reset.
            for (int i = 0; i < this.m_windowlist.Count; i++)
            {
                for (int _j = 0; _j < this.m_doorpts.Count - 3; _j += 3)
                {
                    float length1 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorpts[_j + 1]);//墙集合点中和起点最小的多段线的一端 
                    float length2 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_windowlist[i].startPt.Clone());//插入窗时的起点到和墙起点最小的多段线的一端
                    float length3 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_windowlist[i].endPt.Clone());//插入窗时的终点到和墙起点最小的多段线的一端
                    float length4 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorpts[_j + 4]);//墙集合点中和起点最小的多段线的另一端
                    if (length2 >= length1 && length2 <= length4)
                    {
                        startIndex = _j;
                    }
                    if (length3 >= length1 && length3 <= length4)
                    {
                        endIndex = _j;
                    }
                }
                if (startIndex % 2 == 0 && endIndex % 2 == 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_windowlist[i].getstart2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_windowlist[i].startPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_windowlist[i].getstart1point().Clone());

                    this.m_doorpts.Insert(startIndex + 6, this.m_windowlist[i].getend2point().Clone());
                    this.m_doorpts.Insert(startIndex + 7, this.m_windowlist[i].endPt.Clone());
                    this.m_doorpts.Insert(startIndex + 8, this.m_windowlist[i].getend1point().Clone());
                }
                else if (startIndex % 2 == 0 && endIndex % 2 != 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_windowlist[i].getstart2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_windowlist[i].startPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_windowlist[i].getstart1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 == 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_windowlist[i].getend2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_windowlist[i].endPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_windowlist[i].getend1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 != 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                }
            }
            // Balconies follow the same steps after windows.
            for (int i = 0; i < this.m_balconylist.Count; i++)
            {
                for (int _j = 0; _j < this.m_doorpts.Count - 3; _j += 3)
                {
                    float length1 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorpts[_j + 1]);//墙集合点中和起点最小的多段线的一端 
                    float length2 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_balconylist[i].startPt);//插入门时的起点到和墙起点最小的多段线的一端
                    float length3 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_balconylist[i].endPt);//插入门时的终点到和墙起点最小的多段线的一端
                    float length4 = (float)ScenseBase.CalTool.GetLineLength(this.m_doorpts[1], this.m_doorpts[_j + 4]);//墙集合点中和起点最小的多段线的另一端
                    if (length2 >= length1 && length2 <= length4)
                    {
                        startIndex = _j;
                    }
                    if (length3 >= length1 && length3 <= length4)
                    {
                        endIndex = _j;
                    }
                }
                if (startIndex % 2 == 0 && endIndex % 2 == 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_balconylist[i].getstart2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_balconylist[i].startPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_balconylist[i].getstart1point().Clone());

                    this.m_doorpts.Insert(startIndex + 6, this.m_balconylist[i].getend2point().Clone());
                    this.m_doorpts.Insert(startIndex + 7, this.m_balconylist[i].endPt.Clone());
                    this.m_doorpts.Insert(startIndex + 8, this.m_balconylist[i].getend1point().Clone());
                }
                else if (startIndex % 2 == 0 && endIndex % 2 != 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_balconylist[i].getstart2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_balconylist[i].startPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_balconylist[i].getstart1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 == 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                    this.m_doorpts.Insert(startIndex + 3, this.m_balconylist[i].getend2point().Clone());
                    this.m_doorpts.Insert(startIndex + 4, this.m_balconylist[i].endPt.Clone());
                    this.m_doorpts.Insert(startIndex + 5, this.m_balconylist[i].getend1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 != 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                        this.m_doorpts.RemoveAt(startIndex + 3);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 判断墙上有无门或窗：只有窗返回WINDOW，只有门返回DOOR，门窗都有返回ALL，什么都没有返回NONE
        /// </summary>
        /// <returns></returns>
        public DOORWINDOW_STATE DOORWINDOWstate()
        {
            // Only doors and windows are counted; balconies do not affect the result.
            if (this.m_doorlist.Count == 0 && this.m_windowlist.Count == 0)
            {
                return DOORWINDOW_STATE.NONE;
            }
            else if (this.m_doorlist.Count == 0 && this.m_windowlist.Count != 0)
            {
                return DOORWINDOW_STATE.WINDOW;
            }
            else if (this.m_doorlist.Count != 0 && this.m_windowlist.Count == 0)
            {
                return DOORWINDOW_STATE.DOOR;
            }
            else
            {
                return DOORWINDOW_STATE.ALL;
            }
        }

        #region N_Property
        public PointH LeftPt
        {
            get { return leftPt; }
            set { leftPt = value; }
        }

        public PointH RightPt
        {
            get { return rightPt; }
            set { rightPt = value; }
        }

        public PointH OrathPoint(PointH pt)
        {
            // When the scene's Orthogonal mode is 1, the point is snapped by cal.GetOrathPoint
            // relative to the wall start. Otherwise it is returned as given.
            if (this.m_scene.Orthogonal == 1)
            {
                pt = cal.GetOrathPoint(this.m_start, pt);
            }

            if (pt.X != this.m_start.X && pt.Y != this.m_start.Y)
            {

            }
            return pt;
        }
        #endregion

        /// <summary>
        /// 移动墙体之后需要重新计算墙上门窗的位置
        /// </summary>
        public void ReCalDoorWindowBalcony()
        {
            // Each opening is first re-attached with setWall and LineToWall, then moved along
            // insertPt→Center to half its length minus half the wall thickness. A 900 door in a 20
            // wall with Center 600 from insertPt moves to 440 from insertPt. If Center equals
            // insertPt it moves to insertPt.
            foreach (DOOR d in this.m_doorlist)
            {
                d.setWall(this);
                d.LineToWall();

                PointH tempDoorPt;
                float length1 = (float)ScenseBase.CalTool.GetLineLength(new PointH(d.DoorFourPts[0].X, d.DoorFourPts[0].Y), new PointH(d.DoorFourPts[3].X, d.DoorFourPts[3].Y));//门的长度
                float length2 = (float)ScenseBase.CalTool.GetLineLength(d.insertPt, d.Center);
                if (length2 == 0)
                {
                    tempDoorPt = d.insertPt.Clone();
                    d.Move(tempDoorPt);
                }
                else
                {
                    tempDoorPt = new PointH(
                                        d.insertPt.X + (d.Center.X - d.insertPt.X) * (length1 / 2 - m_wallweigth / 2) / length2,
                                        d.insertPt.Y + (d.Center.Y - d.insertPt.Y) * (length1 / 2 - m_wallweigth / 2) / length2);
                    d.Move(tempDoorPt);
                }
            }
            foreach (WINDOW d in this.m_windowlist)
            {
                d.setWall(this);
                d.LineToWall();
                PointH tempWindowPt;
                float length1 = (float)ScenseBase.CalTool.GetLineLength(new PointH(d.WindowFourPts[0].X, d.WindowFourPts[0].Y), new PointH(d.WindowFourPts[3].X, d.WindowFourPts[3].Y));//窗的长度
                float length2 = (float)ScenseBase.CalTool.GetLineLength(d.insertPt, d.Center);
                if (length2 == 0)
                {
                    tempWindowPt = d.insertPt.Clone();
                    d.Move(tempWindowPt);
                }
                else
                {
                    tempWindowPt = new PointH(
                                        d.insertPt.X + (d.Center.X - d.insertPt.X) * (length1 / 2 - m_wallweigth / 2) / length2,
                                        d.insertPt.Y + (d.Center.Y - d.insertPt.Y) * (length1 / 2 - m_wallweigth / 2) / length2);
                    d.Move(tempWindowPt);
                }
            }
            foreach (BALCONY d in this.m_balconylist)
            {
                d.setWall(this);
                d.LineToWall();
                PointH tempWindowPt;
                float length1 = (float)ScenseBase.CalTool.GetLineLength(new PointH(d.BalconyFourPts[0].X, d.BalconyFourPts[0].Y),
                                                        new PointH(d.BalconyFourPts[3].X, d.BalconyFourPts[3].Y));//阳台的长度
                float length2 = (float)ScenseBase.CalTool.GetLineLength(d.insertPt, d.Center);
                if (length2 == 0)
                {
                    tempWindowPt = d.insertPt.Clone();
                    d.Move(tempWindowPt);
                }
                else
                {
                    tempWindowPt = new PointH(
                                        d.insertPt.X + (d.Center.X - d.insertPt.X) * (length1 / 2 - m_wallweigth / 2) / length2,
                                        d.insertPt.Y + (d.Center.Y - d.insertPt.Y) * (length1 / 2 - m_wallweigth / 2) / length2);
                    d.Move(tempWindowPt);
                }
            }

            // The outline is rebuilt once at the end, after every opening has been moved.
            this.DoorToPts();
        }

        public CALWALL_STATE CalState
        {
            get { return m_CalState; }
            set { m_CalState = value; }
        }

        public float levelAngle
        {
            get
            {
                return m_leveAngle;
            }
            set
            {
                m_leveAngle = value;
            }
        }

        public PointH GetOtherPoint(PointH p, bool arc = true)
        {
            PointH same = null;
            // Arc walls (when arc is true) answer either end with the arc point. Straight walls
            // answer with the opposite end. In both cases the live object is returned, and a point
            // that is not an end gives null.
            if (arc && N_WallType == WallType.Wall_Arc)
            {
                if (this.m_start == p || this.m_end == p)
                {
                    same = this.N_ArcPoint;
                }
            }
            else
            {
                if (this.m_start == p)
                {
                    same = this.m_end;
                }
                else if (this.m_end == p)
                {
                    same = this.m_start;
                }
            }

            return same;
        }

        public bool isShareWall(Wall outWall)
        {
            // True when either end of outWall coincides with this wall's start or end.
            if (PointType(outWall.getEndpoint()) != POINT_TYPE.POINT_NO ||
                PointType(outWall.getStartpoint()) != POINT_TYPE.POINT_NO)
            {
                return true;
            }
            return false;
        }

        public POINT_TYPE PointType(PointH p)
        {
            // Start is tested before end, so on a zero-length wall a shared point reports
            // POINT_START.
            POINT_TYPE result = POINT_TYPE.POINT_NO;
            if (this.m_start == p)
            {
                result = POINT_TYPE.POINT_START;
            }
            else if (this.m_end == p)
            {
                result = POINT_TYPE.POINT_END;
            }
            return result;
        }

        public void Exchange()
        {
            //一、各点数值
            PointH temp;
            // Swaps the corner objects themselves, so references held elsewhere now point at the
            // opposite end. The caps are swapped with them and the snapshots are retaken.
            temp = this.m_end;
            this.m_end = this.m_start;
            this.m_start = temp;
            temp = this.m_end1;
            this.m_end1 = this.m_start1;
            this.m_start1 = temp;
            temp = this.m_end2;
            this.m_end2 = this.m_start2;
            this.m_start2 = temp;
            //二、内部构件位置
            bool tempE = this.getLeftSide();
            this.setLeftSide(this.getRightSide());
            this.setRightSide(tempE);
            this.setlastpoint();
            this.setfirstpoint();
        }

        /// <summary>
        /// 解决墙体平移时带动门、窗、阳台在墙体上平行移动的问题
        /// </summary>
        /// <param name="startpt"></param>
        /// <param name="endpt"></param>
        /// <param name="w"></param>
        public void wallmove(PointH startpt, PointH endpt, Wall w)
        {
            #region N_Yuan
            // Translates every opening by endpt − startpt. Sliding doors, openings and sliding
            // windows (matched by objCNname) are moved by their insertion point; other kinds move
            // their centre too. Each opening's wall rebuilds its outline after every move.
            if (w.m_doorlist.Count == 0 && w.m_windowlist.Count == 0 && w.m_balconylist.Count == 0)
            {

            }
            else
            {
                foreach (DOOR d in w.m_doorlist)
                {
                    if (d.objCNname == "推拉门" || d.objCNname == "开口")
                    {
                        d.insertPt = cal.CalVectorPoint(startpt, endpt, d.insertPt);
                        d.Move(d.insertPt);
                    }
                    else
                    {
                        d.insertPt = cal.CalVectorPoint(startpt, endpt, d.insertPt);
                        d.Center = cal.CalVectorPoint(startpt, endpt, d.Center);
                        d.Move(d.Center);
                    }
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
                foreach (WINDOW d in w.m_windowlist)
                {
                    if (d.objCNname == "普通推拉窗")
                    {
                        d.insertPt = cal.CalVectorPoint(startpt, endpt, d.insertPt);
                        d.Move(d.insertPt);
                    }
                    else
                    {
                        d.insertPt = cal.CalVectorPoint(startpt, endpt, d.insertPt);
                        d.Center = cal.CalVectorPoint(startpt, endpt, d.Center);
                        d.Move(d.Center);
                    }
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
                foreach (BALCONY d in w.m_balconylist)
                {
                    d.insertPt = cal.CalVectorPoint(startpt, endpt, d.insertPt);
                    d.Center = cal.CalVectorPoint(startpt, endpt, d.Center);
                    d.Move(d.Center);
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
            }
            #endregion
        }

        /// <summary>
        /// 墙体连接的时候，墙体整体的旋转、变形带动墙体上门、窗、阳台变形、旋转
        /// p:相应的墙体p点   m：同线墙的另一个墙体m点     newp 变形之后的墙体p点 w 其上放置有门、窗、阳台的对应的墙体
        /// </summary>
        public void wallobjsmove(PointH holdPt, PointH standardPt, PointH newPt, Wall w)
        {
            #region N_Yuan
            // holdPt stays fixed, standardPt is the old moving end and newPt the new one.
            // tempAngle is the change in wall direction, measured in the wall's own start→end
            // sense so its sign is consistent at either end.
            float newwalllength = (float)ScenseBase.CalTool.GetLineLength(holdPt, newPt);
            foreach (DOOR d in w.m_doorlist)
            {
                if (d.objCNname == "推拉门" || d.objCNname == "开口")
                {
                    float tempLength = (float)ScenseBase.CalTool.GetLineLength(holdPt, d.insertPt);
                    float tempAngle;
                    if (w.getStartpoint() == holdPt)
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(holdPt, newPt) - ScenseBase.CalTool.GetLineAngle(holdPt, standardPt);
                    }
                    else
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(newPt, holdPt) - ScenseBase.CalTool.GetLineAngle(standardPt, holdPt);
                    }

                    // The insertion point keeps its distance from the fixed end along the new
                    // direction. With hold (0,0), new end (0,200) and an insertion 50 from hold,
                    // it lands at (0,50).
                    d.insertPt.X = holdPt.X + (newPt.X - holdPt.X) * tempLength / newwalllength;
                    d.insertPt.Y = holdPt.Y + (newPt.Y - holdPt.Y) * tempLength / newwalllength;
                    d.Move(d.insertPt);
                    d.rotate(d.Center, d.DoorAngle - tempAngle);
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
                else
                {
                    float tempLength = (float)ScenseBase.CalTool.GetLineLength(holdPt, d.insertPt);
                    float tempAngle;
                    if (w.getStartpoint() == holdPt)
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(holdPt, newPt) - ScenseBase.CalTool.GetLineAngle(holdPt, standardPt);
                    }
                    else
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(newPt, holdPt) - ScenseBase.CalTool.GetLineAngle(standardPt, holdPt);
                    }

                    // Non-sliding doors: the centre turns around the fixed end by −tempAngle, then
                    // the door turns about its own centre by DoorAngle − tempAngle before its
                    // insertion point is recomputed.
                    d.Center = cal.Angle(holdPt, -tempAngle, d.Center);
                    d.Move(d.Center);
                    d.rotate(d.Center, d.DoorAngle - tempAngle);
                    d.insertPt.X = holdPt.X + (newPt.X - holdPt.X) * tempLength / newwalllength;
                    d.insertPt.Y = holdPt.Y + (newPt.Y - holdPt.Y) * tempLength / newwalllength;
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
            }
            foreach (WINDOW d in w.m_windowlist)
            {
                if (d.objCNname == "普通推拉窗")
                {
                    float tempLength = (float)ScenseBase.CalTool.GetLineLength(holdPt, d.insertPt);
                    float tempAngle;
                    if (w.getStartpoint() == holdPt)
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(holdPt, newPt) - ScenseBase.CalTool.GetLineAngle(holdPt, standardPt);
                    }
                    else
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(newPt, holdPt) - ScenseBase.CalTool.GetLineAngle(standardPt, holdPt);
                    }

                    d.insertPt.X = holdPt.X + (newPt.X - holdPt.X) * tempLength / newwalllength;
                    d.insertPt.Y = holdPt.Y + (newPt.Y - holdPt.Y) * tempLength / newwalllength;
                    d.Move(d.insertPt);
                    d.rotate(d.Center, d.WindowAngle - tempAngle);
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
                else
                {
                    float tempLength = (float)ScenseBase.CalTool.GetLineLength(holdPt, d.insertPt);
                    float tempAngle;
                    if (w.getStartpoint() == holdPt)
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(holdPt, newPt) - ScenseBase.CalTool.GetLineAngle(holdPt, standardPt);
                    }
                    else
                    {
                        tempAngle = ScenseBase.CalTool.GetLineAngle(newPt, holdPt) - ScenseBase.CalTool.GetLineAngle(standardPt, holdPt);
                    }

                    d.Center = cal.Angle(holdPt, -tempAngle, d.Center);
                    d.Move(d.Center);
                    d.rotate(d.Center, d.WindowAngle - tempAngle);
                    d.insertPt.X = holdPt.X + (newPt.X - holdPt.X) * tempLength / newwalllength;
                    d.insertPt.Y = holdPt.Y + (newPt.Y - holdPt.Y) * tempLength / newwalllength;
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
            }
            foreach (BALCONY d in w.m_balconylist)
            {

                // Balconies always take the rotate-then-reinsert path.
                float tempLength = (float)ScenseBase.CalTool.GetLineLength(holdPt, d.insertPt); //原始长度
                float tempAngle;
                if (w.getStartpoint() == holdPt)
                {
                    tempAngle = ScenseBase.CalTool.GetLineAngle(holdPt, newPt) - ScenseBase.CalTool.GetLineAngle(holdPt, standardPt);
                }
                else
                {
                    tempAngle = ScenseBase.CalTool.GetLineAngle(newPt, holdPt) - ScenseBase.CalTool.GetLineAngle(standardPt, holdPt);
                }
                d.Center = cal.Angle(holdPt, -tempAngle, d.Center);
                d.Move(d.Center);
                d.rotate(d.Center, d.BalconyAngle - tempAngle);
                //计算新的insert点
                d.insertPt.X = holdPt.X + (newPt.X - holdPt.X) * tempLength / newwalllength;
                d.insertPt.Y = holdPt.Y + (newPt.Y - holdPt.Y) * tempLength / newwalllength;
                d.LineToWall();
                d.getWall().DoorToPts();
            }
            #endregion
        }

        public void VALLELIA_MoveObject(PointH NotMovePT, PointH startPT, PointH NewStartPT)
        {
            // Like wallobjsmove, but for this wall's own openings, and afterwards each opening's
            // angle is set from the wall: π − direction when its centre is nearer face 1,
            // otherwise −direction.
            float v_d = (float)ScenseBase.CalTool.GetLineLength(NotMovePT, NewStartPT);
            float v = 0f;
            foreach (DOOR d in this.m_doorlist)
            {
                if (d.objCNname == "推拉门" || d.objCNname == "开口")
                {
                    v = (float)ScenseBase.CalTool.GetLineLength(NotMovePT, d.insertPt);
                    float angle;

                    if (this.getStartpoint() == NotMovePT)
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NotMovePT, NewStartPT) - ScenseBase.CalTool.GetLineAngle(NotMovePT, startPT);
                    }
                    else
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NewStartPT, NotMovePT) - ScenseBase.CalTool.GetLineAngle(startPT, NotMovePT);
                    }
                    // For sliding doors and openings the angle just computed is replaced by the
                    // wall's current direction, so the rotation below uses DoorAngle minus that
                    // direction.
                    angle = ScenseBase.CalTool.GetLineAngle(getStartpoint(), getEndpoint());
                    d.insertPt.X = NotMovePT.X + (NewStartPT.X - NotMovePT.X) * v / v_d;
                    d.insertPt.Y = NotMovePT.Y + (NewStartPT.Y - NotMovePT.Y) * v / v_d;
                    d.Move(d.insertPt);
                    d.rotate(d.Center, d.DoorAngle - angle);
                    float ang = ScenseBase.CalTool.GetLineAngle(getStartpoint(), getEndpoint());
                    if (ScenseBase.CalTool.GetLengthPtToLine(getstart1point(), getend1point(), d.Center) < ScenseBase.CalTool.GetLengthPtToLine(getstart2point(), getend2point(), d.Center))
                    {
                        d.setAngle(((float)Math.PI) - ang);
                    }
                    else
                    {
                        d.setAngle(-ang);
                    }
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
                else
                {
                    v = (float)ScenseBase.CalTool.GetLineLength(NotMovePT, d.insertPt);
                    float angle;
                    if (this.getStartpoint() == NotMovePT)
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NotMovePT, NewStartPT) - ScenseBase.CalTool.GetLineAngle(NotMovePT, startPT);
                    }
                    else
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NewStartPT, NotMovePT) - ScenseBase.CalTool.GetLineAngle(startPT, NotMovePT);
                    }

                    d.Center = cal.Angle(NotMovePT, -angle, d.Center);
                    d.Move(d.Center);
                    d.rotate(d.Center, d.DoorAngle - angle);
                    d.insertPt.X = NotMovePT.X + (NewStartPT.X - NotMovePT.X) * v / v_d;
                    d.insertPt.Y = NotMovePT.Y + (NewStartPT.Y - NotMovePT.Y) * v / v_d;
                    float ang = ScenseBase.CalTool.GetLineAngle(getStartpoint(), getEndpoint());
                    if (ScenseBase.CalTool.GetLengthPtToLine(getstart1point(), getend1point(), d.Center) < ScenseBase.CalTool.GetLengthPtToLine(getstart2point(), getend2point(), d.Center))
                    {
                        d.setAngle(((float)Math.PI) - ang);
                    }
                    else
                    {
                        d.setAngle(-ang);
                    }
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
            }
            foreach (WINDOW d in this.m_windowlist)
            {
                if (d.objCNname == "普通推拉窗")
                {
                    v = (float)ScenseBase.CalTool.GetLineLength(NotMovePT, d.insertPt);
                    float angle;
                    if (this.getStartpoint() == NotMovePT)
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NotMovePT, NewStartPT) - ScenseBase.CalTool.GetLineAngle(NotMovePT, startPT);
                    }
                    else
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NewStartPT, NotMovePT) - ScenseBase.CalTool.GetLineAngle(startPT, NotMovePT);
                    }
                    d.insertPt.X = NotMovePT.X + (NewStartPT.X - NotMovePT.X) * v / v_d;
                    d.insertPt.Y = NotMovePT.Y + (NewStartPT.Y - NotMovePT.Y) * v / v_d;
                    d.Move(d.insertPt);
                    d.rotate(d.Center, d.WindowAngle - angle);
                    float ang = ScenseBase.CalTool.GetLineAngle(getStartpoint(), getEndpoint());
                    if (ScenseBase.CalTool.GetLengthPtToLine(getstart1point(), getend1point(), d.Center) < ScenseBase.CalTool.GetLengthPtToLine(getstart2point(), getend2point(), d.Center))
                    {
                        d.setAngle(((float)Math.PI) - ang);
                    }
                    else
                    {
                        d.setAngle(-ang);
                    }
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
                else
                {
                    v = (float)ScenseBase.CalTool.GetLineLength(NotMovePT, d.insertPt);
                    float angle;
                    if (this.getStartpoint() == NotMovePT)
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NotMovePT, NewStartPT) - ScenseBase.CalTool.GetLineAngle(NotMovePT, startPT);
                    }
                    else
                    {
                        angle = ScenseBase.CalTool.GetLineAngle(NewStartPT, NotMovePT) - ScenseBase.CalTool.GetLineAngle(startPT, NotMovePT);
                    }
                    d.Center = cal.Angle(NotMovePT, -angle, d.Center);
                    d.Move(d.Center);
                    d.rotate(d.Center, d.WindowAngle - angle);
                    d.insertPt.X = NotMovePT.X + (NewStartPT.X - NotMovePT.X) * v / v_d;
                    d.insertPt.Y = NotMovePT.Y + (NewStartPT.Y - NotMovePT.Y) * v / v_d;
                    float ang = ScenseBase.CalTool.GetLineAngle(getStartpoint(), getEndpoint());
                    if (ScenseBase.CalTool.GetLengthPtToLine(getstart1point(), getend1point(), d.Center) < ScenseBase.CalTool.GetLengthPtToLine(getstart2point(), getend2point(), d.Center))
                    {
                        d.setAngle(((float)Math.PI) - ang);
                    }
                    else
                    {
                        d.setAngle(-ang);
                    }
                    d.LineToWall();
                    d.getWall().DoorToPts();
                }
            }
            foreach (BALCONY d in this.m_balconylist)
            {
                v = (float)ScenseBase.CalTool.GetLineLength(NotMovePT, d.insertPt);
                float angle;
                if (this.getStartpoint() == NotMovePT)
                {
                    angle = ScenseBase.CalTool.GetLineAngle(NotMovePT, NewStartPT) - ScenseBase.CalTool.GetLineAngle(NotMovePT, startPT);
                }
                else
                {
                    angle = ScenseBase.CalTool.GetLineAngle(NewStartPT, NotMovePT) - ScenseBase.CalTool.GetLineAngle(startPT, NotMovePT);
                }
                d.Center = cal.Angle(NotMovePT, -angle, d.Center);
                d.Move(d.Center);
                d.rotate(d.Center, d.BalconyAngle - angle);
                d.insertPt.X = NotMovePT.X + (NewStartPT.X - NotMovePT.X) * v / v_d;
                d.insertPt.Y = NotMovePT.Y + (NewStartPT.Y - NotMovePT.Y) * v / v_d;
                float ang = ScenseBase.CalTool.GetLineAngle(getStartpoint(), getEndpoint());
                if (ScenseBase.CalTool.GetLengthPtToLine(getstart1point(), getend1point(), d.Center) < ScenseBase.CalTool.GetLengthPtToLine(getstart2point(), getend2point(), d.Center))
                {
                    d.setAngle(((float)Math.PI) - ang);
                }
                else
                {
                    d.setAngle(-ang);
                }
                d.LineToWall();
                d.getWall().DoorToPts();
            }
        }

        /// <summary>
        /// 计算墙体的起末端的连接情况，这个是未改造一个连接一面墙的情况
        /// </summary>
        /// <param name="standardPt"></param>
        /// <param name="newPt"></param>
        public void Pointcalcal(PointH standardPt, PointH newPt)
        {
            // Every wall with an end within 0.1 of standardPt gets that end moved to newPt. When
            // that wall has openings, VALLELIA_MoveObject is called on this wall first, because it
            // reads the current start to work out the direction.
            List<Room> rooms = new List<Room>();
            Room r = new Room(this.m_scene, "房间");
            foreach (Wall w in m_scene.getcurhouse().getWallList(true))
            {
                if (ScenseBase.CalTool.GetLineLength(w.getStartpoint(), standardPt) < 0.1)
                {
                    if (w.m_doorlist.Count != 0 || w.m_windowlist.Count != 0 || w.m_balconylist.Count != 0)
                    {
                        VALLELIA_MoveObject(w.getEndpoint(), standardPt, newPt);
                    }
                    w.setstartPoint(new PointH(newPt.X, newPt.Y));
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }
                }
                else if (ScenseBase.CalTool.GetLineLength(w.getEndpoint(), standardPt) < 0.1)
                {
                    if (w.m_doorlist.Count != 0 || w.m_windowlist.Count != 0 || w.m_balconylist.Count != 0)
                    {
                        VALLELIA_MoveObject(w.getStartpoint(), standardPt, newPt);
                    }
                    w.setendPoint(new PointH(newPt.X, newPt.Y));
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }
                }
            }
            // Ground vertices of the affected rooms within 0.1 of standardPt move to newPt, and
            // each changed ground recomputes its centre.
            foreach (Room ro in rooms)
            {
                Ground gr = ro.getground();
                for (int i = 0; i < gr.Points.Count; i++)
                {
                    double length = ScenseBase.CalTool.GetLineLength(gr.Points[i], standardPt);
                    if (ScenseBase.CalTool.GetLineLength(gr.Points[i], standardPt) < 0.1)
                    {
                        gr.Points[i] = new PointH(newPt.X, newPt.Y);
                        gr.New_CalCenter();
                    }
                }
            }
        }

        public void calcal(PointH standardPt, PointH newPt)
        {
            // Same as Pointcalcal, but the touching wall's openings are carried by wallobjsmove on
            // that wall.
            List<Room> rooms = new List<Room>();
            Room r = new Room(this.m_scene, "房间");
            foreach (Wall w in m_scene.getcurhouse().getWallList(true))
            {
                if (ScenseBase.CalTool.GetLineLength(w.getStartpoint(), standardPt) < 0.1)
                {
                    if (w.m_doorlist.Count != 0 || w.m_windowlist.Count != 0 || w.m_balconylist.Count != 0)
                    {
                        wallobjsmove(w.getEndpoint(), standardPt, newPt, w);
                    }
                    w.setstartPoint(new PointH(newPt.X, newPt.Y));
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }

                }
                else if (ScenseBase.CalTool.GetLineLength(w.getEndpoint(), standardPt) < 0.1)
                {
                    if (w.m_doorlist.Count != 0 || w.m_windowlist.Count != 0 || w.m_balconylist.Count != 0)
                    {
                        wallobjsmove(w.getStartpoint(), standardPt, newPt, w);
                    }
                    w.setendPoint(new PointH(newPt.X, newPt.Y));
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }
                }
            }
            foreach (Room ro in rooms)
            {
                Ground gr = ro.getground();
                for (int i = 0; i < gr.Points.Count; i++)
                {
                    double length = ScenseBase.CalTool.GetLineLength(gr.Points[i], standardPt);
                    if (ScenseBase.CalTool.GetLineLength(gr.Points[i], standardPt) < 0.1)
                    {
                        gr.Points[i] = new PointH(newPt.X, newPt.Y);
                        gr.New_CalCenter();
                    }
                }
            }
        }

        /// <summary>
        /// 墙体的绘制
        /// </summary>
        /// <param name="mousepoint"></param>
        /// <param name="cur"></param>
        /// <param name="curwall"></param>
        public bool YYFcalcal(PointH mousepoint, PointH cur, Wall curwall)
        {
            //移动终点
            PointH starpoint = new PointH(curwall.getStartpoint().X, curwall.getStartpoint().Y);
            // Both ends of curwall are translated by mousepoint→cur. The walls touching each end
            // within 0.1 are collected (curwall excluded) and marked with Y_StartOrEnd. Rooms of
            // every touching wall, curwall included, are gathered for the ground update.
            PointH endpoint = new PointH(curwall.getEndpoint().X, curwall.getEndpoint().Y);

            PointH held_starpoint = CalVectorPoint(mousepoint, cur, curwall.getStartpoint());
            PointH held_endpoint = CalVectorPoint(mousepoint, cur, curwall.getEndpoint());
            Room r = new Room(this.m_scene, "房间");
            List<Room> rooms = new List<Room>();
            List<Wall> startWalls = new List<Wall>();
            List<Wall> endWalls = new List<Wall>();
            foreach (Wall w in m_scene.getcurhouse().getWallList(true))
            {
                //方向的移动都是以起末端头相接的时候那么 后续的代码都是一样的
                if (ScenseBase.CalTool.GetLineLength(w.getStartpoint(), starpoint) < 0.1)
                {
                    if (!startWalls.Contains(w) && w != curwall)
                    {
                        w.Y_StartOrEnd = true;
                        w.Y_StarOrEnd_Point = w.getEndpoint();
                        startWalls.Add(w);
                    }
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }
                }
                else if (ScenseBase.CalTool.GetLineLength(w.getEndpoint(), starpoint) < 0.1)
                {
                    if (!startWalls.Contains(w) && w != curwall)
                    {
                        w.Y_StartOrEnd = false;
                        w.Y_StarOrEnd_Point = w.getStartpoint();
                        startWalls.Add(w);
                    }
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }
                }
                if (ScenseBase.CalTool.GetLineLength(w.getStartpoint(), endpoint) < 0.1)
                {
                    if (!endWalls.Contains(w) && w != curwall)
                    {
                        w.Y_StartOrEnd = true;
                        w.Y_StarOrEnd_Point = w.getEndpoint();
                        endWalls.Add(w);
                    }
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }
                }
                else if (ScenseBase.CalTool.GetLineLength(w.getEndpoint(), endpoint) < 0.1)
                {
                    if (!endWalls.Contains(w) && w != curwall)
                    {
                        w.Y_StartOrEnd = false;
                        w.Y_StarOrEnd_Point = w.getStartpoint();
                        endWalls.Add(w);
                    }
                    foreach (Room rs in r.getRoomsByWall(w))
                    {
                        if (!rooms.Contains(rs))
                        {
                            rooms.Add(rs);
                        }
                    }
                }
            }
            // A zero offset leaves the translated ends equal to the current ones, so only the
            // grounds are refreshed and false is returned.
            if (starpoint == held_starpoint)
            {
                VALLELIA_ReCalGround(rooms);
                return false;
            }
            else if (endpoint == held_endpoint)
            {
                VALLELIA_ReCalGround(rooms);
                return false;
            }
            else
            {
                // The neighbours' current corners are snapshotted before the VALLELIAMoveWallCount
                // routines change their ends.
                foreach (Wall w in startWalls)
                {
                    w.setfirstpoint();
                    w.setlastpoint();
                }
                foreach (Wall w in endWalls)
                {
                    w.setfirstpoint();
                    w.setlastpoint();
                }

                #region N_确定墙体的

                PointH new_startPt = new PointH();
                PointH new_endPt = new PointH();
                // Each end is resolved by how many walls meet it: none keeps the translated point,
                // one uses VALLELIAMoveWallCount11, two use VALLELIAMoveWallCount12, and three or
                // more use VALLELIAMoveWallCount13 with curwall's direction seen from that end.
                if (startWalls.Count == 0)
                {
                    new_startPt = held_starpoint;
                }
                else if (startWalls.Count == 1)
                {
                    new_startPt = VALLELIAMoveWallCount11(startWalls[0], held_starpoint, held_endpoint, mousepoint, cur);
                }
                else if (startWalls.Count == 2)
                {
                    new_startPt = VALLELIAMoveWallCount12(curwall, starpoint, startWalls, held_starpoint, held_endpoint, mousepoint, cur);
                }
                else if (startWalls.Count >= 3)
                {
                    float angle = ScenseBase.CalTool.GetLineAngle(starpoint, endpoint);
                    new_startPt = VALLELIAMoveWallCount13(mousepoint, cur, curwall, starpoint, startWalls, held_starpoint, held_endpoint, angle);
                }
                if (endWalls.Count == 0)
                {
                    new_endPt = held_endpoint;
                }
                else if (endWalls.Count == 1)
                {
                    new_endPt = VALLELIAMoveWallCount11(endWalls[0], held_starpoint, held_endpoint, mousepoint, cur);
                }
                else if (endWalls.Count == 2)
                {
                    new_endPt = VALLELIAMoveWallCount12(curwall, endpoint, endWalls, held_starpoint, held_endpoint, mousepoint, cur);
                }
                else if (endWalls.Count >= 3)
                {
                    float angle = ScenseBase.CalTool.GetLineAngle(endpoint, starpoint);
                    new_endPt = VALLELIAMoveWallCount13(mousepoint, cur, curwall, starpoint, endWalls, held_starpoint, held_endpoint, angle);
                }
                curwall.setstartPoint(new_startPt);
                curwall.setendPoint(new_endPt);
          
            
                VALLELIA_ReCalGround(rooms);

                // Openings and compose groups on curwall move by the offset of its start, after
                // its new ends are set.
                VALLELIA_MoveObject(curwall, starpoint);
                #endregion
            }
            
            return true;
            
        }

        public void VALLELIA_ReCalGround(List<Room> rooms)
        {
            // Walls of zero length that belong to the current house are deleted and set to null in
            // the list returned by getWallList. Each passed room then drops them and rebuilds its
            // walls with YYF_SetWalls on its RoomGround.
            List<Wall> deadWall = new List<Wall>();
            List<Wall> walls = m_scene.getWallList();
            for (int nIndex = 0; nIndex < walls.Count; nIndex++)
            {
                float length = (float)ScenseBase.CalTool.GetLineLength(walls[nIndex].getStartpoint(), walls[nIndex].getEndpoint());
                if (length == 0)
                {
                    if (m_scene.getcurhouse().getWallList(true).Contains(walls[nIndex]))//只有包含在此的墙才会被删除
                    {
                        deadWall.Add(walls[nIndex]);
                        m_scene.getcurhouse().delObject(walls[nIndex]);
                        walls[nIndex] = null;
                    }
                }
            }
            foreach (Room r in rooms)
            {
                List<Wall> newroomWS = new List<Wall>();
                deadWall.ForEach(x => r.getwalls().Remove(x));
                r.getwalls().ForEach(x => newroomWS.Add(x));
                r.YYF_SetWalls(newroomWS, r.RoomGround);
            }
        }

        /// <summary>
        /// 根据墙体的起末点信息移动门窗阳台的信息,为外墙增加内墙使用
        /// </summary>
        /// <param name="w"></param>
        /// <param name="starpoint"></param>
        public void VALLELIA_MoveObject(Wall w, PointH starpoint)
        {
            // The offset is the wall's current start minus starpoint, so it must run after the
            // start has moved. With old start (0,0) and new start (0,50) everything shifts by
            // (0,50).
            float a = w.getStartpoint().X - starpoint.X;
            float c = w.getStartpoint().Y - starpoint.Y;
            if (m_scene.getcurhouse()!=null)
            {
                long w_id = w.getObjectID();
                // Compose groups whose N_wallid matches this wall are shifted by the same offset
                // through ReSetPosition.
                List<DrawObject> composegroup = m_scene.getcurhouse().getObjList("composegroup");
                foreach (ComposeGroup co in composegroup)
                {
                    if (co.N_wallid == w_id)
                    {
                        co.ReSetPosition(a, c);
                    }
                }
            }
            foreach (DOOR d in w.m_doorlist)
            {
                d.Move(new PointH(d.Center.X + a, d.Center.Y + c));
                d.insertPt.X = d.insertPt.X + a;
                d.insertPt.Y = d.insertPt.Y + c;
                d.LineToWall();
                d.getWall().DoorToPts();
            }
            foreach (WINDOW d in w.m_windowlist)
            {
                d.Move(new PointH(d.Center.X + a, d.Center.Y + c));
                d.insertPt.X = d.insertPt.X + a;
                d.insertPt.Y = d.insertPt.Y + c;
                d.LineToWall();
                d.getWall().DoorToPts();
            }
            foreach (BALCONY d in w.m_balconylist)
            {
                d.Move(new PointH(d.Center.X + a, d.Center.Y + c));
                d.insertPt.X = d.insertPt.X + a;
                d.insertPt.Y = d.insertPt.Y + c;
                d.LineToWall();
                d.getWall().DoorToPts();
            }
        }

        public void VALLELIA_MoveObject(PointH OldPT, PointH NewPT)
        {
            // Same shift as the overload above, applied to this wall's own openings and groups
            // with the offset NewPT − OldPT.
            float a = 0f; float c = 0f;
            a = NewPT.X - OldPT.X;
            c = NewPT.Y - OldPT.Y;
            if (m_scene.getcurhouse() != null)
            {
                long w_id = this.getObjectID();
                List<DrawObject> composegroup = m_scene.getcurhouse().getObjList("composegroup");
                foreach (ComposeGroup co in composegroup)
                {
                    if (co.N_wallid == w_id)
                    {
                        co.ReSetPosition(a, c);
                    }
                }
            }
            foreach (DOOR d in this.m_doorlist)
            {
                d.Move(new PointH(d.Center.X + a, d.Center.Y + c));
                d.insertPt.X = d.insertPt.X + a;
                d.insertPt.Y = d.insertPt.Y + c;
                d.LineToWall();
                d.getWall().DoorToPts();
            }
            foreach (WINDOW d in this.m_windowlist)
            {
                d.Move(new PointH(d.Center.X + a, d.Center.Y + c));
                d.insertPt.X = d.insertPt.X + a;
                d.insertPt.Y = d.insertPt.Y + c;
                d.LineToWall();
                d.getWall().DoorToPts();
            }
            foreach (BALCONY d in this.m_balconylist)
            {
                d.Move(new PointH(d.Center.X + a, d.Center.Y + c));
                d.insertPt.X = d.insertPt.X + a;
                d.insertPt.Y = d.insertPt.Y + c;
                d.LineToWall();
                d.getWall().DoorToPts();
            }
        }

        /// <summary>
        /// 三个墙（起末点）以上所在 具体需要移动的点的信息
        /// </summary>
        /// <param name="PointWalls">选中起点或者是终点的墙和已经移动上去的那条墙</param>
        /// <param name="startMovePoint">所要移动墙体的初始位置</param>
        /// <param name="endMovePoint">所要移动墙体的结束位置</param>
        /// <param name="mousepoint">鼠标的位置</param>
        /// <param name="cur">鼠标移动的位置偏差百分比</param>
        /// <returns></returns>
        private PointH VALLELIAMoveWallCount13(PointH mousepoint, PointH cur, Wall curwall, PointH starpoint, List<Wall> PointWalls, PointH startMovePoint, PointH endMovePoint, float ang)
        {
            // Each neighbour's direction is taken away from the shared point, and m_anglex stores
            // curwall's angle minus it, in radians (other call sites convert these angles with
            // 180/π).
            int count = 0;
            while (count < PointWalls.Count)
            {
                if (PointWalls[count].Y_StartOrEnd)
                {
                    float newang = ScenseBase.CalTool.GetLineAngle(PointWalls[count].getStartpoint(), PointWalls[count].getEndpoint());
                    PointWalls[count].m_anglex = ang - newang;
                }
                else
                {
                    float newang = ScenseBase.CalTool.GetLineAngle(PointWalls[count].getEndpoint(), PointWalls[count].getStartpoint());
                    PointWalls[count].m_anglex = ang - newang;
                }
                count++;
            }

            // From the non-negative differences the smallest is kept, and from the negative ones
            // the one closest to zero. Those two neighbours are resolved like a two-wall junction.
            // Differences 0.5, 1.5 and −0.8 pick 0.5 and −0.8.
            List<Wall> zuo = PointWalls.FindAll(x => x.m_anglex >= 0).OrderBy(x => x.m_anglex).ToList();
            List<Wall> you = PointWalls.FindAll(x => x.m_anglex < 0).OrderBy(x => x.m_anglex).ToList();
            List<Wall> resultWall = new List<Wall>();
            if (zuo.Count == 0)
            {
                resultWall.Add(you.First());
                resultWall.Add(you.Last());
            }
            else
            {
                if (you.Count == 0)
                {
                    resultWall.Add(zuo.First());
                    resultWall.Add(zuo.Last());
                }
                else
                {
                    resultWall.Add(zuo.First());
                    resultWall.Add(you.Last());
                }
            }
            PointH p = VALLELIAMoveWallCount12(curwall, starpoint, resultWall, startMovePoint, endMovePoint, mousepoint, cur, true);
            return p;
        }

        /// <summary>
        /// 方法需要考虑的因素 1所选择的墙是否和已经选择的wallc 成90度 相交
        ///                       2oldpoint：被选择中的墙将要移动的老起始点 要是终点，新移动的起始点
        ///                       3starpoint：另外一面墙的起止点！
        ///                       endpoint：另外一面墙的不起止点
        ///                       所以需要4组数据 四点共面！！！
        /// </summary>
        /// <param name="PointWall">选中起点或者是终点的墙和已经移动上去的那条墙</param>
        /// <param name="starpoint">另外一面墙的起始点和起止点</param>
        /// <param name="startMovePoint">所要移动墙体的初始位置</param>
        /// <param name="endMovePoint">所要移动墙体的结束位置</param>
        /// <param name="mousepoint">鼠标的位置</param>
        /// <param name="cur">鼠标移动的位置偏差百分比</param>
        /// <returns></returns>
        private PointH VALLELIAMoveWallCount12(Wall curwall, PointH starpoint, List<Wall> PointWall, PointH startMovePoint, PointH endMovePoint, PointH mousepoint, PointH cur, bool isthree = false)
        {
            // p starts as the crossing of the two neighbours' lines; Get2LineCrossPt returns false
            // when it finds none. In that case, outside the three-wall path, each neighbour is
            // resolved alone, and the second result is the one returned.
            PointH p = new PointH();
            Wall w1 = PointWall[0];
            Wall w2 = PointWall[1];
            bool isempty = ScenseBase.CalTool.Get2LineCrossPt(w1.getStartpoint(), w1.getEndpoint(), w2.getStartpoint(), w2.getEndpoint(), true, ref p);
            if (!isempty && !isthree)
            {
                p = VALLELIAMoveWallCount11(PointWall[0], startMovePoint, endMovePoint, mousepoint, cur);
                p = VALLELIAMoveWallCount11(PointWall[1], startMovePoint, endMovePoint, mousepoint, cur);
            }
            else
            {
                PointH p1 = new PointH();
                PointH p2 = new PointH();

                // Each neighbour's line is crossed with the moved wall's line. issame1 and issame2
                // tell which neighbours reach it.
                bool issame1 = ScenseBase.CalTool.Get2LineCrossPt(PointWall[0].getStartpoint(), PointWall[0].getEndpoint(), startMovePoint, endMovePoint, true, ref p1);//判断选择的一面墙是否和新移动的墙垂直相交
                bool issame2 = ScenseBase.CalTool.Get2LineCrossPt(PointWall[1].getStartpoint(), PointWall[1].getEndpoint(), startMovePoint, endMovePoint, true, ref p2);//判断选择的一面墙是否和新移动的墙垂直相交
                float length1 = 0, length2 = 0;
                Wall newWall;
                if (!issame1 && issame2)//拉长该墙
                {
                    // A zero distance from GetClosePt means the crossing lies on w2. Then a
                    // bridging wall from w2's shared end to the crossing is added, w2 is trimmed
                    // to the crossing, and the rooms are corrected. Otherwise the bridge is only
                    // added to curwall's rooms.
                    ScenseBase.CalTool.GetClosePt(PointWall[1].getStartpoint(), PointWall[1].getEndpoint(), p2, false, ref length2);
                    if (length2 == 0)//起点或者终点
                    {
                        if (w2.Y_StartOrEnd)
                        {
                            newWall = VALLELIAAddWall(w2.getStartpoint(), p2);
                            w2.setstartPoint(p2);
                        }
                        else
                        {
                            newWall = VALLELIAAddWall(p2, w2.getEndpoint());
                            w2.setendPoint(p2);
                        }
                        VALLELIACalRoomWall(curwall, w1, w2, newWall);
                    }
                    else
                    {
                        if (w2.Y_StartOrEnd)
                        {
                            newWall = VALLELIAAddWall(w2.getStartpoint(), p2);
                        }
                        else
                        {
                            newWall = VALLELIAAddWall(p2, w2.getEndpoint());
                        }
                        Room r = new Room(this.m_scene, "name");
                        List<Room> needNewrooms = r.getRoomsByWalls(new List<Wall> { curwall });
                        foreach (Room x in needNewrooms)
                        {
                            x.AddWall(newWall);
                        }
                    }
                    p = p2;
                }
                else if (issame1 && !issame2)
                {
                    // Mirror of the case above with w1 as the neighbour that reaches the moved
                    // wall.
                    ScenseBase.CalTool.GetClosePt(PointWall[0].getStartpoint(), PointWall[0].getEndpoint(), p1, false, ref length1);
                    if (length1 == 0)//起点或者终点
                    {
                        if (w1.Y_StartOrEnd)
                        {
                            newWall = VALLELIAAddWall(w1.getStartpoint(), p1);
                            w1.setstartPoint(p1);
                        }
                        else
                        {
                            newWall = VALLELIAAddWall(p1, w1.getEndpoint());
                            w1.setendPoint(p1);
                        }
                        VALLELIACalRoomWall(curwall, w2, w1, newWall);
                    }
                    else
                    {
                        if (w1.Y_StartOrEnd)
                        {
                            newWall = VALLELIAAddWall(w1.getStartpoint(), p1);
                        }
                        else
                        {
                            newWall = VALLELIAAddWall(p1, w1.getEndpoint());
                        }
                        Room r = new Room(this.m_scene, "name");
                        List<Room> needNewrooms = r.getRoomsByWalls(new List<Wall> { curwall });
                        foreach (Room x in needNewrooms)
                        {
                            x.AddWall(newWall);
                        }
                    }
                    p = p1;
                }
                else
                {
                    // Both neighbours reach it: whichever crossing lies on its wall is trimmed and
                    // bridged. If both lie on their walls, p becomes that crossing only when the
                    // two coincide; otherwise p stays the neighbours' own crossing.
                    ScenseBase.CalTool.GetClosePt(PointWall[0].getStartpoint(), PointWall[0].getEndpoint(), p1, false, ref length1);
                    ScenseBase.CalTool.GetClosePt(PointWall[1].getStartpoint(), PointWall[1].getEndpoint(), p2, false, ref length2);
                    if (length1 == 0 && length2 != 0) //起点或者终点
                    {
                        if (w1.Y_StartOrEnd)
                        {
                            newWall = VALLELIAAddWall(new PointH { X = w1.getStartpoint().X, Y = w1.getStartpoint().Y }, p1);
                            w1.setstartPoint(p1);
                        }
                        else
                        {
                            newWall = VALLELIAAddWall(w1.getEndpoint(), p1);
                            w1.setendPoint(p1);
                        }
                        p = p1;
                        VALLELIACalRoomWall(curwall, w2, w1, newWall);
                    }
                    else if (length2 == 0 && length1 != 0)//起点或者终点
                    {
                        if (w2.Y_StartOrEnd)
                        {
                            newWall = VALLELIAAddWall(w2.getStartpoint(), p2);
                            w2.setstartPoint(p2);
                        }
                        else
                        {
                            newWall = VALLELIAAddWall(w2.getEndpoint(), p2);
                            w2.setendPoint(p2);
                        }
                        p = p2;
                        VALLELIACalRoomWall(curwall, w1, w2, newWall);
                    }
                    else if (length1 == 0 && length2 == 0)//起点或者终点
                    {
                        if (p1 == p2)//确保两面墙体有交叉点
                        {
                            p = p2;
                        }
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// 不管NoNeed,Need哪面墙和curwall在带门窗墙的一侧还是另一侧 ，墙是否带门、窗、阳台，墙后面是否连着其他墙，再增加一面墙
        /// w此时不算有门窗
        /// </summary>
        /// <param name="curwall"></param>
        /// <param name="NotNeed">代表要复制门窗的那面墙</param>
        /// <param name="Need">代表期望的圈房间的那面墙</param>
        /// <param name="w"></param>
        private void VALLELIACalRoomWall(Wall curwall, Wall NotNeed, Wall Need, Wall w)
        {
            // The new wall is added to rooms holding both curwall and NotNeed, and to rooms
            // holding Need. It is then removed again from rooms holding both Need and curwall, so
            // only one side of the junction keeps it.
            Room r = new Room(this.m_scene, "name");
            List<Room> newnewrooms = r.getRoomsByWalls(new List<Wall> { curwall, NotNeed });
            foreach (Room x in newnewrooms)
            {
                if (!x.getwalls().Contains(w))
                {
                    x.AddWall(w);
                }
            }
            List<Room> newrooms = r.getRoomsByWalls(new List<Wall> { Need });
            foreach (Room x in newrooms)
            {
                if (!x.getwalls().Contains(w))
                {
                    x.AddWall(w);
                }
            }
            List<Room> needNewrooms = r.getRoomsByWalls(new List<Wall> { Need, curwall });
            foreach (Room x in needNewrooms)
            {
                x.getwalls().Remove(w);
            }
        }

        /// <summary>
        /// 加墙 ,mouseClick2、VALLELIACalRoomWall 会调用，不用创建房间，创建TempObject进行资源管理，否则会报错
        /// </summary>
        /// <param name="starpoint"></param>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        private Wall VALLELIAAddWall(PointH starpoint, PointH endpoint)
        {
            // Temp objects are reset first. The new wall is always styled "外墙", gets symmetric
            // faces, is registered as a temp object, added to the scene without a room, and has
            // its snapshots taken.
            m_scene.ResetTempObject();
            //墙
            Wall w = new Wall(m_scene, "墙");
            w.setstartPoint(starpoint);
            w.setendPoint(endpoint);
            w.SetWallType("外墙");
            w.Fill_Center_Wall();
            m_scene.AddTempObject(w);
            m_scene.addObject(w, false);
            w.readdobjs();
            w.setfirstpoint();
            w.setlastpoint();
            w.clone();
            return w;
        }

        /// <summary>
        /// 修改所选墙与移动墙相接的端点
        /// </summary>
        /// <param name="OptionWall">选中起点或者是终点的墙</param>
        /// <param name="startMovePoint">所要移动墙体的初始位置</param>
        /// <param name="endMovePoint">所要移动墙体的结束位置</param>
        /// <param name="mouse">鼠标的位置</param>
        /// <param name="cur">鼠标移动的位置偏差百分比</param>
        private PointH VALLELIAMoveWallCount11(Wall OptionWall, PointH startMovePoint, PointH endMovePoint, PointH mouse, PointH cur)
        {
            // If the moved wall's line crosses the neighbour, the neighbour's shared end moves to
            // the crossing.
            PointH p = new PointH();
            bool issame11 = ScenseBase.CalTool.Get2LineCrossPt(OptionWall.getStartpoint(), OptionWall.getEndpoint(), startMovePoint, endMovePoint, true, ref p);//判断选择的一面墙是否和新移动的墙垂直相交
            if (issame11)
            {
                if (OptionWall.Y_StartOrEnd)
                {
                    OptionWall.setstartPoint(new PointH(p.X, p.Y));
                }
                else
                {
                    OptionWall.setendPoint(new PointH(p.X, p.Y));
                }
            }
            else//平行 
            {
                PointH p1 = OptionWall.getStartpoint();
                PointH p2 = OptionWall.getEndpoint();
                double ang = ScenseBase.CalTool.GetLineAngle(p1, p2) * (180 / Math.PI);
                Wall curwall;
                PointH nPointH;
                // A parallel neighbour that is horizontal (0 or 180 degrees) gets a bridging wall
                // from its shared end to (shared X, cur.Y). Example: a neighbour starting at (0,0)
                // with cur (50,40) gets a wall (0,0)–(0,40), which joins the neighbour's rooms.
                if (ang == 0 || Math.Round(ang) == 180)
                {
                    if (OptionWall.Y_StartOrEnd)
                    {
                        nPointH = new PointH(OptionWall.getStartpoint().X, cur.Y);
                        curwall = VALLELIAAddWall(OptionWall.getStartpoint(), nPointH);
                        p = nPointH;
                    }
                    else
                    {
                        nPointH = new PointH(OptionWall.getEndpoint().X, cur.Y);
                        curwall = VALLELIAAddWall(OptionWall.getEndpoint(), nPointH);
                        p = nPointH;
                    }
                    Room r = new Room(this.m_scene, "name");
                    List<Room> newrooms = r.getRoomsByWalls(new List<Wall> { OptionWall });
                    foreach (Room x in newrooms)
                    {
                        if (!x.getwalls().Contains(curwall))
                        {
                            x.AddWall(curwall);
                        }
                    }
                }
                else if (Math.Round(ang) == 270 || Math.Round(ang) == 90)
                {
                    if (OptionWall.Y_StartOrEnd)
                    {
                        nPointH = new PointH(cur.X, OptionWall.getStartpoint().Y);
                        curwall = VALLELIAAddWall(OptionWall.getStartpoint(), nPointH);
                        p = nPointH;
                    }
                    else
                    {
                        nPointH = new PointH(cur.X, OptionWall.getEndpoint().Y);
                        curwall = VALLELIAAddWall(OptionWall.getEndpoint(), nPointH);
                        p = nPointH;
                    }
                    Room r = new Room(this.m_scene, "name");
                    List<Room> newrooms = r.getRoomsByWalls(new List<Wall> { OptionWall });
                    foreach (Room x in newrooms)
                    {
                        if (!x.getwalls().Contains(curwall))
                        {
                            x.AddWall(curwall);
                        }
                    }
                }
                else
                {
                }
            }
            return p;
        }

        private PointH VALLELIAMoveWallCount11(Wall OptionWall, PointH startMovePoint, PointH endMovePoint, out bool isexc)
        {
            // Only the crossing case: the neighbour's shared end moves when a crossing exists, and
            // isexc reports whether it did.
            PointH p = new PointH();
            isexc = ScenseBase.CalTool.Get2LineCrossPt(OptionWall.getStartpoint(), OptionWall.getEndpoint(), startMovePoint, endMovePoint, true, ref p);//判断选择的一面墙是否和新移动的墙垂直相交
            if (isexc)
            {
                if (OptionWall.Y_StartOrEnd)
                {
                    OptionWall.setstartPoint(new PointH(p.X, p.Y));
                }
                else
                {
                    OptionWall.setendPoint(new PointH(p.X, p.Y));
                }
            }
            return p;
        }

        /// <summary>
        /// 判断点是否合法，即是否在计算范围内
        /// </summary>
        /// <param name="Pt"></param>
        /// <returns></returns>
        public bool testPoint(PointH Pt)
        {
            // Returns true when the point is unusable, that is when either coordinate is NaN or
            // infinite; draw treats true as a broken corner.
            if (float.IsInfinity(Pt.X) || float.IsNaN(Pt.X) || float.IsInfinity(Pt.Y) || float.IsNaN(Pt.Y))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除墙身上窗、门、窗+门类
        /// </summary>
        public void delwallobj()
        {
            // Removes the openings from the current house; this wall's lists keep them.
            foreach (DOOR d in this.m_doorlist)
            {
                m_scene.getcurhouse().delObject(d);
            }
            foreach (WINDOW w in this.m_windowlist)
            {
                m_scene.getcurhouse().delObject(w);
            }
            foreach (BALCONY b in this.m_balconylist)
            {
                m_scene.getcurhouse().delObject(b);
            }
        }
        /// <summary>
        /// 拆墙洞
        /// </summary>
        /// <param name="w"></param>
        public void separateobjs(Wall w)
        {
            // The lists are copied and cleared, then each opening goes to every wall whose segment
            // contains the projection of its insertion point, by an angle test below 0.1. An
            // opening on neither wall drops out of both lists, and one on both walls joins both.
            List<DOOR> doorlisttemp = new List<DOOR>();
            foreach (DOOR d in this.m_doorlist)
            {
                doorlisttemp.Add(d);
            }
            this.m_doorlist.Clear();
            foreach (DOOR d in doorlisttemp)
            {
                PointH other = ScenseBase.CalTool.GetClosePt(this.getStartpoint(), this.getEndpoint(), d.insertPt, true);
                PointH another = ScenseBase.CalTool.GetClosePt(w.getStartpoint(), w.getEndpoint(), d.insertPt, true);
                if (ScenseBase.CalTool.Get2LineAngle(this.getStartpoint(), other, other, this.getEndpoint()) < 0.1)
                {
                    this.addDoor(d);
                    d.setWall(this);
                }
                if (ScenseBase.CalTool.Get2LineAngle(w.getStartpoint(), another, another, w.getEndpoint()) < 0.1)
                {
                    w.addDoor(d);
                    d.setWall(w);
                }

            }
            List<WINDOW> windowlisttemp = new List<WINDOW>();
            foreach (WINDOW d in this.m_windowlist)
            {
                windowlisttemp.Add(d);
            }
            this.m_windowlist.Clear();
            foreach (WINDOW d in windowlisttemp)
            {
                PointH other = ScenseBase.CalTool.GetClosePt(this.getStartpoint(), this.getEndpoint(), d.insertPt, true);
                PointH another = ScenseBase.CalTool.GetClosePt(w.getStartpoint(), w.getEndpoint(), d.insertPt, true);
                if (ScenseBase.CalTool.Get2LineAngle(this.getStartpoint(), other, other, this.getEndpoint()) < 0.1)
                {
                    this.addWindow(d);
                    d.setWall(this);
                }
                if (ScenseBase.CalTool.Get2LineAngle(w.getStartpoint(), another, another, w.getEndpoint()) < 0.1)
                {
                    w.addWindow(d);
                    d.setWall(w);
                }
            }
            List<BALCONY> balconytemp = new List<BALCONY>();
            foreach (BALCONY d in this.m_balconylist)
            {
                balconytemp.Add(d);
            }
            this.m_balconylist.Clear();
            foreach (BALCONY d in balconytemp)
            {
                PointH other = ScenseBase.CalTool.GetClosePt(this.getStartpoint(), this.getEndpoint(), d.insertPt, true);
                PointH another = ScenseBase.CalTool.GetClosePt(w.getStartpoint(), w.getEndpoint(), d.insertPt, true);
                if (ScenseBase.CalTool.Get2LineAngle(this.getStartpoint(), other, other, this.getEndpoint()) < 0.1)
                {
                    this.addBalcony(d);
                    d.setWall(this);
                }
                if (ScenseBase.CalTool.Get2LineAngle(w.getStartpoint(), another, another, w.getEndpoint()) < 0.1)
                {
                    w.addBalcony(d);
                    d.setWall(w);
                }
            }
            // Both outlines are rebuilt, so each wall's holes match its new list.
            w.DoorToPts();
            this.DoorToPts();
        }

        /// <summary>
        /// 添加墙身上门窗数据什么时候用？在墙变形、连接，切开的时候
        /// </summary>
        public void readdobjs()
        {
            // Deletes and re-adds each opening in the current house.
            foreach (DOOR d in this.m_doorlist)
            {
                this.m_scene.getcurhouse().delObject(d);
                this.m_scene.getcurhouse().addObject(d);
            }
            foreach (WINDOW d in this.m_windowlist)
            {
                this.m_scene.getcurhouse().delObject(d);
                this.m_scene.getcurhouse().addObject(d);
            }
            foreach (BALCONY d in this.m_balconylist)
            {
                this.m_scene.getcurhouse().delObject(d);
                this.m_scene.getcurhouse().addObject(d);
            }
        }

        /// <summary>
        /// 计算墙与墙交叉部分的填充色
        /// </summary>
        public void calinwallfillcolor()
        {
            // First checks whether a wall styled "外墙" shares this wall's start or end.
            Boolean startouterwall = false;
            Boolean endouterwall = false;
            foreach (Wall w in m_scene.getcurhouse().getWallList(true))
            {
                if (w == this)
                {
                    continue;
                }
                if ((w.getStartpoint() == this.m_start && w.getwallstyle().m_name == "外墙") || (w.getEndpoint() == this.m_start && w.getwallstyle().m_name == "外墙"))
                {
                    startouterwall = true;
                }
                if ((w.getStartpoint() == this.m_end && w.getwallstyle().m_name == "外墙") || (w.getEndpoint() == this.m_end && w.getwallstyle().m_name == "外墙"))
                {
                    endouterwall = true;
                }
            }
            //计算起点
            PointH newp = new PointH();
            if (startouterwall)
            {
                foreach (Wall w in m_scene.getcurhouse().getWallList(true))
                {
                    if (w == this)
                    {
                        continue;
                    }
                    //与墙中心线相相交
                    if (w.getend1point() == this.m_start1 || w.getstart1point() == this.m_start1)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start2, m_end2, w.getstart1point(), w.getend1point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_start2)
                            {
                                newp = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start2, p3, p3, m_end2) < 0.1)
                            {
                                newp = p3.Clone();
                                break;
                            }
                        }
                    }
                    if (w.getend2point() == this.m_start1 || w.getstart2point() == this.m_start1)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start2, m_end2, w.getstart2point(), w.getend2point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_start2)
                            {
                                newp = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start2, p3, p3, m_end2) < 0.1)
                            {
                                newp = p3.Clone();
                                break;
                            }
                        }
                    }
                    if (w.getend1point() == this.m_start2 || w.getstart1point() == this.m_start2)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start1, m_end1, w.getstart1point(), w.getend1point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_start1)
                            {
                                newp = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start1, p3, p3, m_end1) < 0.1)
                            {
                                newp = p3.Clone();
                                break;
                            }
                        }
                    }
                    if (w.getend2point() == this.m_start2 || w.getstart2point() == this.m_start2)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start1, m_end1, w.getstart2point(), w.getend2point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_start1)
                            {
                                newp = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start1, p3, p3, m_end1) < 0.1)
                            {
                                newp = p3.Clone();
                                break;
                            }
                        }
                    }
                }
            }
            // The corner patch start1, start, start2 and the crossing is filled and outlined with
            // the colours and line width of the current house style's "外墙" on m_g, which must
            // already be a live Graphics.
            if (startouterwall)
            {
                GraphicsPath p = new GraphicsPath();
                PointF[] ps = new PointF[4];
                ps[0] = m_start1;
                ps[1] = m_start;
                ps[2] = m_start2;
                ps[3] = newp;
                p.AddLines(ps);
                Region r = new Region(p);
                Color wallinnobj = m_scene.getsysteminfo().getCurHousestyle().getWallStyle("外墙").m_wallcolor;
                SolidBrush b = new SolidBrush(wallinnobj);
                m_g.FillRegion(b, r);
                //画线
                Color linecolor = m_scene.getsysteminfo().getCurHousestyle().getWallStyle("外墙").m_linecolor;
                float lienwidth = m_scene.getsysteminfo().getCurHousestyle().getWallStyle("外墙").m_linewidth;
                Pen pen = new Pen(linecolor, lienwidth);
                m_g.DrawLine(pen, m_start1, newp);
                m_g.DrawLine(pen, m_start2, newp);
                pen.Dispose();
                b.Dispose();
                r.Dispose();
                p.Dispose();
            }
            //计算终点 
            PointH newp1 = new PointH();
            // The end side repeats the same search and patch with the end corners.
            if (endouterwall)
            {
                foreach (Wall w in m_scene.getcurhouse().getWallList(true))
                {
                    if (w == this)
                    {
                        continue;
                    }
                    //计算墙与此墙的交叉
                    if (w.getend1point() == this.m_end1 || w.getstart1point() == this.m_end1)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start2, m_end2, w.getstart1point(), w.getend1point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_end2)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start2, p3, p3, m_end2) < 0.1)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                        }
                    }
                    if (w.getend2point() == this.m_end1 || w.getstart2point() == this.m_end1)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start2, m_end2, w.getstart2point(), w.getend2point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_end2)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start2, p3, p3, m_end2) < 0.1)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                        }
                    }
                    if (w.getend1point() == this.m_end2 || w.getstart1point() == this.m_end2)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start1, m_end1, w.getstart1point(), w.getend1point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_end1)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start1, p3, p3, m_end1) < 0.1)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                        }
                    }
                    if (w.getend2point() == this.m_end2 || w.getstart2point() == this.m_end2)
                    {
                        PointH p3 = new PointH();
                        bool isempty = ScenseBase.CalTool.Get2LineCrossPt(m_start1, m_end1, w.getstart2point(), w.getend2point(), true, ref p3);
                        if (isempty)
                        {
                            if (p3 == m_end1)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                            if (ScenseBase.CalTool.Get2LineAngle(m_start1, p3, p3, m_end1) < 0.1)
                            {
                                newp1 = p3.Clone();
                                break;
                            }
                        }
                    }
                }
            }
            if (endouterwall)
            {
                GraphicsPath p = new GraphicsPath();
                PointF[] ps = new PointF[4];
                ps[0] = m_end1;
                ps[1] = m_end;
                ps[2] = m_end2;
                ps[3] = newp1;
                p.AddLines(ps);
                Region r = new Region(p);
                Color wallinnobj = m_scene.getsysteminfo().getCurHousestyle().getWallStyle("外墙").m_wallcolor;
                SolidBrush b = new SolidBrush(wallinnobj);
                m_g.FillRegion(b, r);
                Color linecolor = m_scene.getsysteminfo().getCurHousestyle().getWallStyle("外墙").m_linecolor;
                float lienwidth = m_scene.getsysteminfo().getCurHousestyle().getWallStyle("外墙").m_linewidth;
                Pen pen = new Pen(linecolor, lienwidth);
                m_g.DrawLine(pen, m_end1, newp1);
                m_g.DrawLine(pen, m_end2, newp1);
                pen.Dispose();
                b.Dispose();
                r.Dispose();
                p.Dispose();
            }
        }

        /// <summary>
        /// 获取墙身上所有门窗数据
        /// </summary>
        /// <returns></returns>
        public List<DrawObject> getwallobjs()
        {
            // Returns a new list with doors, then windows, then balconies. The openings themselves
            // are the live objects.
            List<DrawObject> objs = new List<DrawObject>();
            foreach (DOOR d in this.m_doorlist)
            {
                objs.Add(d);
            }
            foreach (WINDOW w in this.m_windowlist)
            {
                objs.Add(w);
            }
            foreach (BALCONY b in this.m_balconylist)
            {
                objs.Add(b);
            }
            return objs;
        }
        /// <summary>
        /// Set by other code before a label's text box is used; the Enter handlers read these two
        /// properties.
        /// </summary>
        public Wall VALLELIAMouseClickWall { get => m_mouseClickWall; set => m_mouseClickWall = value; }
        public WallOperate VALLELIAMouseClickWallOperate { get => m_mouseClickWallOperate; set => m_mouseClickWallOperate = value; }

        /// <summary>
        /// 输入墙长后移动最后点击的墙体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Obsolete("", true)]
        public void VALLELIAUpWallShowTextBox(object sender, KeyEventArgs e)
        {
            // Marked obsolete with error set to true, so no compiled code can call it. It read a
            // length, added the thickness in inside mode, shifted the clicked wall's centre along
            // the dominant axis of this wall, and ran YYFcalcal.
            if (e.KeyCode == Keys.Return)
            {

                PointH centerP1H = new PointH((this.VALLELIAMouseClickWall.getStartpoint().X + this.VALLELIAMouseClickWall.getEndpoint().X) / 2,
                                                   (this.VALLELIAMouseClickWall.getStartpoint().Y + this.VALLELIAMouseClickWall.getEndpoint().Y) / 2);
                double initialWallLength = ScenseBase.CalTool.GetLineLength(getStartpoint(), getEndpoint());
                TextBox t = (TextBox)sender;
                try
                {
                    float newfLength = Convert.ToSingle(t.Text);
                    if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
                    {
                        newfLength = newfLength + m_wallweigth;
                    }
                    float subLenght = (float)(newfLength - initialWallLength);

                    PointH adjustPt;
                    PointH temp;
                    if (this.getStartpoint() == this.VALLELIAMouseClickWall.getStartpoint())
                    {
                        adjustPt = this.VALLELIAMouseClickWall.getStartpoint();
                        temp = this.getEndpoint();
                    }
                    else if (this.getEndpoint() == this.VALLELIAMouseClickWall.getStartpoint())
                    {
                        adjustPt = this.VALLELIAMouseClickWall.getStartpoint();
                        temp = this.getStartpoint();
                    }
                    else if (this.getStartpoint() == this.VALLELIAMouseClickWall.getEndpoint())
                    {
                        adjustPt = this.VALLELIAMouseClickWall.getEndpoint();
                        temp = this.getEndpoint();
                    }
                    else
                    {
                        adjustPt = this.VALLELIAMouseClickWall.getEndpoint();
                        temp = this.getStartpoint();
                    }
                    float distance_x = temp.X - adjustPt.X;
                    float distance_y = temp.Y - adjustPt.Y;
                    PointH isX_Y_0 = new PointH();
                    if (Math.Abs(distance_x) > Math.Abs(distance_y))
                    {
                        if (distance_x >= 0)
                        {
                            isX_Y_0 = new PointH(centerP1H.X - subLenght, centerP1H.Y);
                        }
                        else
                        {
                            isX_Y_0 = new PointH(centerP1H.X + subLenght, centerP1H.Y);
                        }
                    }
                    else
                    {
                        if (distance_y >= 0)
                        {
                            isX_Y_0 = new PointH(centerP1H.X, centerP1H.Y - subLenght);
                        }
                        else
                        {
                            isX_Y_0 = new PointH(centerP1H.X, centerP1H.Y + subLenght);
                        }
                    }

                    bool ist = this.YYFcalcal(centerP1H, isX_Y_0, this.VALLELIAMouseClickWall);
                    if (ist)
                    {
                        VALLELIAMouseClickWallOperate.New_ReCalAllData(m_scene.getcurhouse());
                    }
                    VALLELIAMouseClickWallOperate.redraw();
                }
                catch (Exception)
                {
                    MessageBox.Show("请输入合法数值");
                    t.Clear();
                }
            }
        }

        /// <summary>
        /// 标注输入框回车后按输入值修改墙体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void New_InPutUpWall(object sender, KeyEventArgs e)
        {
            // Only Enter acts. N_TextBoxIsUp decides between editing the length (1) and adding a
            // wall (2).
            if (e.KeyCode == Keys.Return)
            {
                if (N_TextBoxIsUp == 1)
                {
                    if (this.N_WallType == WallType.Wall_Arc)
                    {

                        TextBox t = (TextBox)sender;
                        float str;
                        if (!float.TryParse(t.Text, out str))
                        {
                            MessageBox.Show("输入数值异常,请重新输入");
                            return;
                        }

                        // Arc walls take a value of at least 300. Get_PointMovePoint is given
                        // N_Center, N_ArcPoint and the value, and the result becomes the new arc
                        // point through New_MoveArcPoint.
                        if (str < 300)
                        {
                            MessageBox.Show("输入数值请大于300");
                            return;
                        }
                        PointH text = ScenseBase.CalTool.Get_PointMovePoint(this.N_Center, this.N_ArcPoint, str);
                        this.VALLELIAMouseClickWallOperate.New_MoveArcPoint(text);
                    }
                    else
                    {
                        if (this.VALLELIAMouseClickWallOperate != null && this.VALLELIAMouseClickWall != null && this.VALLELIAMouseClickWall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL)
                        {
                            m_scene.YYF_AddShowGrandPoints(null);
                            TextBox t = (TextBox)sender;
                            float str;
                            if (!float.TryParse(t.Text, out str))
                            {
                                MessageBox.Show("输入数值异常,请重新输入");
                                return;
                            }
                            // Straight walls compare the value with the centreline length, unlike
                            // the face handlers, which use one face. Example: a 3000 wall with
                            // 3500 typed gives a shift of 500 applied to the clicked wall's
                            // centre.
                            double forlength1 = ScenseBase.CalTool.GetLineLength(this.getStartpoint(), this.getEndpoint());
                            float subLenght1 = (float)(str - forlength1);

                            float move_x1 = 0;
                            float move_y1 = 0;
                            if (Y_StartOrEnd)
                            {
                                ScenseBase.CalTool.Get_PointMovePoint(this.getEndpoint(), this.getStartpoint(), subLenght1, ref move_x1, ref move_y1);
                            }
                            else
                            {
                                ScenseBase.CalTool.Get_PointMovePoint(this.getStartpoint(), this.getEndpoint(), subLenght1, ref move_x1, ref move_y1);
                            }

                            PointH newend1 = new PointH(this.VALLELIAMouseClickWall.N_Center.X + move_x1,
                                this.VALLELIAMouseClickWall.N_Center.Y + move_y1);
                            this.VALLELIAMouseClickWallOperate.VALLELIA_NewWallMove(this.VALLELIAMouseClickWall.N_Center, newend1, this.VALLELIAMouseClickWall);
                            this.VALLELIAMouseClickWallOperate.SetDim(this.VALLELIAMouseClickWall, true);
                            m_scene.draw();
                        }
                    }
                }
                else if (N_TextBoxIsUp == 2)
                {
                    TextBox t_txt = (TextBox)sender;
                    float line_width = 0;
                    // Bad text shows a message instead of throwing, as in the length branch above.
                    bool is_create = float.TryParse(t_txt.Text, out line_width);
                    if (is_create)
                    {
                        // The new wall length must lie between 200 and 200000. Free-standing walls
                        // call N_TextAdd_AlongWall, other walls call N_TextAddWall.
                        int minHinge = 200;
                        if (line_width < minHinge || line_width > 200000)
                        {
                            MessageBox.Show("请确保输入数值>=" + minHinge + "或者<=200000");
                            return;
                        }
                        if (this.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
                        {
                            VALLELIAMouseClickWallOperate.N_TextAdd_AlongWall(line_width);
                        }
                        else
                        {
                            VALLELIAMouseClickWallOperate.N_TextAddWall(line_width);
                        }
                    }
                    else
                    {
                        MessageBox.Show("输入数值异常,请重新输入");
                    }
                }
                else
                {

                }
            }
        }

        /// <summary>
        /// 获取墙体的边线信息
        /// </summary>
        /// <returns></returns>
        public List<PointH> VALLELIA_GetWallPoint_SidePT()
        {
            // Arc walls return only a copy of the arc point. Straight walls return copies of the
            // face corners in ring order start2, end2, end1, start1.
            List<PointH> ps = new List<PointH>();
            if (this.N_WallType == WallType.Wall_Arc)
            {
                ps.Add(this.N_ArcPoint.Clone());
            }
            else
            {

                ps.Add(this.m_start2.Clone());
                ps.Add(this.m_end2.Clone());
                ps.Add(this.m_end1.Clone());
                ps.Add(this.m_start1.Clone());
            }
            return ps;
        }
        /// <summary>
        /// 取出墙体所有信息
        /// </summary>
        /// <returns></returns>
        public List<PointH> YYF_GetAllPoint()
        {
            // Returns the live corner objects in ring order start, start2, end2, end, end1,
            // start1, so changing them changes the wall.
            List<PointH> p = new List<PointH>();
            p.Add(this.m_start);
            p.Add(this.m_start2);
            p.Add(this.m_end2);
            p.Add(this.m_end);
            p.Add(this.m_end1);
            p.Add(this.m_start1);
            return p;
        }

        public PointH VALLELIA_GetWallStartOrPoint(PointH curp, out bool isstart)
        {
            // Matches with Equals against the six corners and returns the wall's own matching
            // object. isstart is true for start corners. No match returns null with isstart false.
            PointH p = new PointH();
            if (this.m_start.Equals(curp))
            {
                isstart = true;
                p = this.m_start;
            }
            else if (this.m_start1.Equals(curp))
            {
                isstart = true;
                p = this.m_start1;
            }
            else if (this.m_start2.Equals(curp))
            {
                isstart = true;
                p = this.m_start2;
            }
            else if (this.m_end.Equals(curp))
            {
                isstart = false;
                p = this.m_end;

            }
            else if (this.m_end1.Equals(curp))
            {
                isstart = false;
                p = this.m_end1;
            }
            else if (this.m_end2.Equals(curp))
            {
                isstart = false;
                p = this.m_end2;
            }
            else
            {
                isstart = false;
                p = null;
            }
            return p;
        }

        /// <summary>
        /// 判断输入 点是否在墙体上面
        /// </summary>
        /// <param name="curp"></param>
        /// <returns></returns>
        public bool YYF_GetWallStartOrPoint(PointH curp)
        {
            // True only when the point equals one of the three start corners.
            bool isstart = false;
            if (this.m_start.Equals(curp))
            {
                isstart = true;
            }
            else if (this.m_start1.Equals(curp))
            {
                isstart = true;
            }
            else if (this.m_start2.Equals(curp))
            {
                isstart = true;
            }
            else if (this.m_end.Equals(curp))
            {
                isstart = false;

            }
            else if (this.m_end1.Equals(curp))
            {
                isstart = false;
            }
            else if (this.m_end2.Equals(curp))
            {
                isstart = false;
            }
            else
            {
                isstart = false;
            }
            return isstart;
        }
        /// <summary>
        /// 根据取得的点当墙体属于起始点的数据时返回0 ，终端点数据返回1，不相关数据返回 - 1
        /// </summary>
        /// <param name="curp"></param>
        /// <param name="isnew"></param>
        /// <returns></returns>
        public int VALLELIA_GetWallStartOrPoint(PointH curp, bool isnew)
        {
            // 0 for a start corner, 1 for an end corner, −1 for no match. isnew is not read.
            int isno = -1;
            if (this.m_start.Equals(curp))
            {
                isno = 0;
            }
            else if (this.m_start1.Equals(curp))
            {
                isno = 0;
            }
            else if (this.m_start2.Equals(curp))
            {
                isno = 0;
            }
            else if (this.m_end.Equals(curp))
            {
                isno = 1;

            }
            else if (this.m_end1.Equals(curp))
            {
                isno = 1;
            }
            else if (this.m_end2.Equals(curp))
            {
                isno = 1;
            }
            return isno;
        }

        /// <summary>
        /// 获取该点所在端的墙中心线端点
        /// </summary>
        /// <param name="curp"></param>
        public PointH YYF_GetWallCenterPoint(PointH curp)
        {
            // Maps any start corner to m_start and any end corner to m_end, returning the live
            // object; no match gives null.
            PointH p = new PointH();
            if (this.m_start.Equals(curp))
            {
                p = this.m_start;
            }
            else if (this.m_start1.Equals(curp))
            {
                p = this.m_start;
            }
            else if (this.m_start2.Equals(curp))
            {
                p = this.m_start;
            }
            else if (this.m_end.Equals(curp))
            {
                p = this.m_end;
            }
            else if (this.m_end1.Equals(curp))
            {
                p = this.m_end;
            }
            else if (this.m_end2.Equals(curp))
            {
                p = this.m_end;
            }
            else
            {
                p = null;
            }
            return p;
        }

        public override void Delete()
        {
            // The wall is deleted first. Both of its ends, cloned at this point, are then passed
            // to PointWallreCal so the walls left there are recalculated, and ReCalAll runs last.
            WallOperate wof = new WallOperate(this.m_scene);
            wof.delwall(this);
            wof.PointWallreCal(this.m_start.Clone());
            wof.PointWallreCal(this.m_end.Clone());
            wof.ReCalAll();
        }

        public List<CXMTDOOR.DOOR> New_GetDoorList()
        {
            // Returns the live list; changes to it bypass addDoor's duplicate check and do not
            // rebuild the outline. The window and balcony getters behave the same way.
            return this.m_doorlist;
        }

        public List<CYNENORBalcony.BALCONY> New_GetBalconyList()
        {
            return this.m_balconylist;
        }

        public List<CYNENORWindow.WINDOW> New_GetWindowList()
        {
            return this.m_windowlist;
        }


        internal void New_GetDetailValue(PointH pt)
        {
            // Fills the scene's click message for the element bar shown at the wall's bounding-box
            // corner. It carries width as thickness, length along the centreline, height, the
            // centreline midpoint, elevation as Z and the direction in degrees as the Z angle.
            m_scene.New_ClickMessage.optype = ClassName;
            RectangleF rect = this.getRect();
            m_scene.New_ShowEleBar(new PointH(rect.X, rect.Y));

            m_scene.New_ClickMessage.Y_OptName = "墙";
            m_scene.New_ClickMessage.Y_N_Name = "墙";
            m_scene.New_ClickMessage.Y_N_Pid3D = this.getObjectID().ToString();
            m_scene.New_ClickMessage.Y_N_Kuan = this.wallwidth;

            m_scene.New_ClickMessage.Y_N_Sheng = (float)ScenseBase.CalTool.GetLineLength(this.getStartpoint(), this.getEndpoint());
            m_scene.New_ClickMessage.Y_N_Gao = this.wallheight;
            PointH centerPT = ScenseBase.CalTool.GetPointCenter(this.getStartpoint(), this.getEndpoint());
            m_scene.New_ClickMessage.Y_N_X = centerPT.X;
            m_scene.New_ClickMessage.Y_N_Y = centerPT.Y;
            m_scene.New_ClickMessage.Y_N_Z = this.m_elev;
            m_scene.New_ClickMessage.Y_N_XAng = 0f;
            m_scene.New_ClickMessage.Y_N_YAng = 0f;
            m_scene.New_ClickMessage.Y_N_ZAng = (System.Convert.ToSingle(ScenseBase.CalTool.GetLineAngle(this.getStartpoint(), this.getEndpoint()) * 180 / Math.PI));
            m_scene.New_ClickMessage.N_WallType = N_WallType.ToString();
            Cal_Skb(m_scene.New_ClickMessage);

        }
        /// <summary>
        /// 设置墙体的贴图的参数信息
        /// </summary>
        /// <param name="message">包含贴图信息的类</param>
        public void Cal_Skb(New_ClickRetMessage message)
        {
            // item_1 and item_2 get isExist "1" and the scene's default height when isExist has no
            // entry. Their stored strings are then converted to floats for the message.
            Show_Sbk = true;
            if (!skb_isExist.ContainsKey("item_1"))
            {
                skb_isExist.Add("item_1", "1");
                skb_Height.Add("item_1", m_scene.m_SkbHeight.ToString());
            }
            if (!skb_isExist.ContainsKey("item_2"))
            {
                skb_isExist.Add("item_2", "1");
                skb_Height.Add("item_2", m_scene.m_SkbHeight.ToString());
            }

            message.Y_Wall_Skb_Exist1 = skb_isExist["item_1"];
            message.Y_Wall_Skb_Height1 = Convert.ToSingle(skb_Height["item_1"]);

            message.Y_Wall_Skb_Exist2 = skb_isExist["item_2"];
            message.Y_Wall_Skb_Height2 = Convert.ToSingle(skb_Height["item_2"]);
        }


        public void Cal_Skb(float value)
        {
            // Sets every existing key from item_1 to item_N to the value, where N is the number of
            // height entries.
            for (int i = 0; i < skb_Height.Count; i++)
            {
                string _key = "item_" + (i + 1);
                if (skb_Height.Keys.Contains(_key))
                {
                    skb_Height[_key] = value.ToString();
                }
            }
        }
        /// <summary>
        /// 获取设置墙体贴图的方法
        /// </summary>
        /// <param name="message">含有贴图信息的类</param>
        public void Set_Skb(New_ClickRetMessage message)
        {
            // Writes the panel's values back for the two long faces. The indexer adds missing keys
            // and replaces existing ones.
            this.Show_Sbk = false;
            this.skb_isExist["item_1"] = message.Y_Wall_Skb_Exist1;
            this.skb_Height["item_1"] = message.Y_Wall_Skb_Height1.ToString();

            this.skb_isExist["item_2"] = message.Y_Wall_Skb_Exist2;
            this.skb_Height["item_2"] = message.Y_Wall_Skb_Height2.ToString();

        }
        /// <summary>
        /// 原始图片-----info
        /// </summary>
        /// <param name="info">形如 PartsNumber=...,PicPath=...</param>
        private String New_SelectImgPath(String info)
        {
            // Info is a comma list of key=value pairs. The PartsNumber value is looked up as a
            // .jpg under product\maps, then under webbase\files, then as a .png in the folder
            // named after the open file without its extension. The first file found wins; if none
            // exists and PicPath is given, a download is requested. The result is "" when nothing
            // is found locally.
            String[] _info = info.Split(',');
            var values = _info.Where(c => c.Contains("PartsNumber")).FirstOrDefault();
            var childNameS = _info.Where(c => c.Contains("PicPath")).FirstOrDefault();
            string p1 = "";
            if (values != null)
            {
                values = values.Split('=')[1];

                String filePath1 = m_scene.getAppPath() + "\\product\\maps\\" + values + ".jpg";
                String filePath2 = m_scene.getAppPath() + "\\webbase\\files\\" + values + ".jpg";
                String filePath3 = m_scene.New_OpenFilePath;

                if (filePath3 != "")
                {
                    string newfile = filePath3.Substring(0, filePath3.LastIndexOf('.'));
                    filePath3 = newfile + "\\" + values + ".png";
                }

                Boolean txt1 = System.IO.File.Exists(filePath1);
                Boolean txt2 = System.IO.File.Exists(filePath2);
                Boolean txt3 = System.IO.File.Exists(filePath3);
                if (txt1)
                {
                    p1 = filePath1;
                }
                else
                    if (txt2)
                    {
                        p1 = filePath2;
                    }
                    else if (txt3)
                    {
                        p1 = filePath3;
                    }
                    else //本地没有则设置贴图下载
                    {
                        if (childNameS != null)
                        {
                            childNameS = childNameS.Split('=')[1];

                            m_scene.N_Paramets.SetDownFilePath("贴图", childNameS, values, "normal");
                        }
                    }
            }
            return p1;
        }

        /// <summary>
        /// 计算墙体的中心点数据
        /// </summary>
        public PointH New_CalCenter()
        {

            // Writes into the existing N_Center so references to it stay current, and returns that
            // same object.
            PointH centerPT = ScenseBase.CalTool.GetPointCenter(this.getStartpoint(), getEndpoint());
            this.N_Center.X = centerPT.X;
            this.N_Center.Y = centerPT.Y;
            return this.N_Center;
        }

        /// <summary>
        /// 设置弧墙的弧点
        /// </summary>
        /// <param name="arcPT"></param>
        public void New_CalThisIsArc(PointH arcPT)
        {
            // Only copies the coordinates. The circle is not recalculated until New_ReCal_Arc_Wall
            // or New_Fill_Arc_Wall runs.
            this.N_ArcPoint.X = arcPT.X;
            this.N_ArcPoint.Y = arcPT.Y;
        }
        public List<Wall> N_SplicThisWall()
        {
            // With doors, the wall is cut into its solid stretches: each group of six outline
            // points (start triple and end triple, each face 2, centre, face 1) becomes one cloned
            // piece. A wall with one door gives two pieces.
            List<Wall> allwall = new List<Wall>();
            if (this.New_GetDoorList().Count > 0)
            {
                List<PointH> ps = N_GetDoorToWallPTs();

                for (int i = 0; i < ps.Count; i += 6)
                {
                    Wall w = (Wall)this.clone();

                    PointH p2 = ps[i];
                    PointH start = ps[i + 1];
                    PointH p1 = ps[i + 2];
                    PointH p4 = ps[i + 3];
                    PointH end = ps[i + 4];
                    PointH p3 = ps[i + 5];
                    w.setstart1point(p1);
                    w.setstart2point(p2);
                    w.setstartPoint(start);
                    w.setend1point(p3);
                    w.setend2point(p4);
                    w.setendPoint(end);
                    // Each piece gets half the height, this wall's id as parent and a new scene
                    // id. Without doors a single half-height clone is returned.
                    w.wallheight = w.wallheight / 2;
                    w.N_ParentId = this.getObjectID();
                    long newid = this.m_scene.getNewID();
                    w.setObjID(newid);
                    allwall.Add(w);
                }
            }
            else
            {
                Wall w = (Wall)this.clone();
                w.wallheight = w.wallheight / 2;
                w.N_ParentId = this.getObjectID();
                long newid = this.m_scene.getNewID();
                w.setObjID(newid);
                allwall.Add(w);
            }
            return allwall;
        }

        /// <summary>
        /// 将门插入墙并记录其位置信息，区别在窗中多了对WindowType枚举类型的判断,门窗插入自身墙体之后出来的一系列点，加入到墙体其他的点集中之后形成完美的墙体
        /// </summary>
        /// <returns>夹杂门洞、窗洞、带窗的门洞的墙体点集</returns>
        public List<PointH> N_GetDoorToWallPTs()
        {
            // Returns an empty list when there are no doors. Otherwise it builds the same door
            // splice as DoorToPts in a new list and leaves m_doorpts unchanged.
            List<PointH> pd = new List<PointH>();
            if (m_doorlist.Count <= 0)
            {
                return pd;
            }
            pd.Add(this.m_start2.Clone());
            pd.Add(this.m_start.Clone());
            pd.Add(this.m_start1.Clone());
            pd.Add(this.m_end2.Clone());
            pd.Add(this.m_end.Clone());
            pd.Add(this.m_end1.Clone());
            int startIndex = 0;
            int endIndex = 0;
            for (int i = 0; i < m_doorlist.Count; i++)
            {
                for (int _j = 0; _j < pd.Count - 3; _j += 3)
                {
                    float length1 = (float)ScenseBase.CalTool.GetLineLength(pd[1], pd[_j + 1]);//墙集合点中和起点最小的多段线的一端 
                    float length2 = (float)ScenseBase.CalTool.GetLineLength(pd[1], m_doorlist[i].startPt);//插入门时的起点到和墙起点最小的多段线的一端
                    float length3 = (float)ScenseBase.CalTool.GetLineLength(pd[1], m_doorlist[i].endPt);//插入门时的终点到和墙起点最小的多段线的一端
                    float length4 = (float)ScenseBase.CalTool.GetLineLength(pd[1], pd[_j + 4]);//墙集合点中和起点最小的多段线的另一端
                    if (length2 >= length1 && length2 <= length4)
                    {
                        startIndex = _j;
                    }
                    if (length3 >= length1 && length3 <= length4)
                    {
                        endIndex = _j;
                    }
                }
                if (startIndex % 2 == 0 && endIndex % 2 == 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                    }
                    pd.Insert(startIndex + 3, m_doorlist[i].getstart2point().Clone());
                    pd.Insert(startIndex + 4, m_doorlist[i].startPt.Clone());
                    pd.Insert(startIndex + 5, m_doorlist[i].getstart1point().Clone());

                    pd.Insert(startIndex + 6, m_doorlist[i].getend2point().Clone());
                    pd.Insert(startIndex + 7, m_doorlist[i].endPt.Clone());
                    pd.Insert(startIndex + 8, m_doorlist[i].getend1point().Clone());
                }
                else if (startIndex % 2 == 0 && endIndex % 2 != 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                    }
                    pd.Insert(startIndex + 3, m_doorlist[i].getstart2point().Clone());
                    pd.Insert(startIndex + 4, m_doorlist[i].startPt.Clone());
                    pd.Insert(startIndex + 5, m_doorlist[i].getstart1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 == 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                    }
                    pd.Insert(startIndex + 3, m_doorlist[i].getend2point().Clone());
                    pd.Insert(startIndex + 4, m_doorlist[i].endPt.Clone());
                    pd.Insert(startIndex + 5, m_doorlist[i].getend1point().Clone());
                }
                else if (startIndex % 2 != 0 && endIndex % 2 != 0)
                {
                    for (int t = 0; t < (endIndex - startIndex) / 3; t++)
                    {
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                        pd.RemoveAt(startIndex + 3);
                    }
                }
            }


            return pd;
        }

    }
}
