/*
 * Holds the plan's houses, registered tools and temporary drawings, and turns panel input into
 * model coordinates for the current tool. Mouse events are mapped by ScreenToModel and passed, as
 * whole millimetres, to the current operate; key presses go to it by name. Drawing goes to an
 * off-screen bitmap whose Graphics already carries the view transform, so objects draw in model
 * units, and Paint only copies that bitmap to the panel. A current operate must be set with
 * setcuroperate before the panel gets input, since every handler calls it directly. The element
 * bar and the angle box are child controls of the drawing panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ElteRel;

namespace ScenseBase
{
    /// <summary>
    /// The model and the view of a plan: the houses and their objects, the registered operates,
    /// the temporary objects and overlays the operates set, and the drawing panel that shows it
    /// all through one view transform (model units are millimetres, y grows downward).
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Pixels per millimetre, so one pixel is 20 mm; model (1000, 2000) lands on screen at
        /// (1000*0.05+60, 2000*0.05+60) = (110, 160).
        /// </summary>
        private const float ViewScale = 0.05f;
        /// <summary>
        /// Where the model origin appears on the panel, in pixels.
        /// </summary>
        private PointF m_viewOffset = new PointF(60, 60);

        public Control m_drawpanel;
        public Control m_smallmap = null;
        /// <summary>
        /// Back buffer and its Graphics, rebuilt together by getGraphics whenever the panel size
        /// changes.
        /// </summary>
        private Bitmap m_buffer = null;
        private Graphics m_bufferGraphics = null;

        /// <summary>
        /// Declared as DrawObject but read through Cast&lt;House&gt;, so every element must be a
        /// House.
        /// </summary>
        private List<DrawObject> m_houses = new List<DrawObject>();
        /// <summary>
        /// Hits, selection, ID lookup and drawing use this house only; getObjList is the one query
        /// that spans every house.
        /// </summary>
        private House m_curhouse;
        private systeminfo m_systeminfo = new systeminfo();
        private Dictionary<string, BaseOperate> m_operates = new Dictionary<string, BaseOperate>();
        private BaseOperate m_curoperate = null;
        /// <summary>
        /// Drawn after the house objects and never saved with a house; ResetTempObject empties it.
        /// </summary>
        private List<DrawObject> m_tempobjects = new List<DrawObject>();
        private List<DrawObject> m_exceptionobjects = new List<DrawObject>();
        /// <summary>
        /// Drawn as orange squares; null means none are shown.
        /// </summary>
        private List<PointH> m_grandpoints = null;
        /// <summary>
        /// getNewID increments before returning, so the first ID handed out is 1.
        /// </summary>
        private long m_lastid = 0;

        /// <summary>
        /// The angle overlay needs the flag and all three points; see isAngleShown.
        /// </summary>
        private bool m_angShow = false;
        private bool m_angShowTxt = false;
        private PointH m_angCenter;
        private PointH m_angFrom;
        private PointH m_angTo;

        /// <summary>
        /// Property bar: a PropertyGrid over two buttons, placed by New_ShowEleBar.
        /// </summary>
        private Panel m_elebar;
        private PropertyGrid m_elegrid;

        /// <summary>
        /// Drawn as a red cross with 4-pixel arms.
        /// </summary>
        public PointH YF_AddFirstPoint = null;
        /// <summary>
        /// Model coordinates of the dashed guide lines; 0 means no line.
        /// </summary>
        public float XLine = 0;
        public float YLine = 0;
        public int m_WallDrawType = (int)WALL_DRAW_TYPE.WALL_CENTER;
        public int AdsorptionWall = 1;
        public int Orthogonal = 0;
        public float m_floorheigth = 2800;
        public float m_SkbHeight = 100;
        public float m_Areal = 0;
        public TextBox New_ShowAng_TxtBox;
        public bool New_ShowInsertBackImg = false;
        public string New_OpenFilePath = "";
        public New_ClickRetMessage New_ClickMessage = new New_ClickRetMessage();
        public CreateRoomInfo New_CreateRoom = new CreateRoomInfo();
        public SceneParameters N_Paramets = new SceneParameters();
        public DrawColors draw_Color = new DrawColors();
        public OldObjData VALLELIA_OldObjData = new OldObjData();
        public List<Wall> N_SplicWallData = new List<Wall>();
        public List<string> m_NotFoundFiles = new List<string>();

        public Scene(Control drawpanel)
        {
            m_drawpanel = drawpanel;
            // Must run before the child controls are built, since it only needs the house list and
            // sets m_curhouse, which later code reads.
            ResetHouse();

            // Hidden until New_ShowAng_IsShowTxt turns it on; its Enter key runs the current
            // operate's "CreateWallByAngle".
            New_ShowAng_TxtBox = new TextBox();
            New_ShowAng_TxtBox.Width = 50;
            New_ShowAng_TxtBox.Visible = false;
            New_ShowAng_TxtBox.KeyUp += New_ShowAng_TxtBox_KeyUp;
            m_drawpanel.Controls.Add(New_ShowAng_TxtBox);

            m_elegrid = new PropertyGrid();
            m_elegrid.ToolbarVisible = false;
            m_elegrid.HelpVisible = false;
            m_elegrid.Dock = DockStyle.Fill;
            Button ok = new Button();
            ok.Text = "确定";
            ok.Dock = DockStyle.Bottom;
            // The first button passes false to New_UpObjValue and the second passes true, both to
            // whichever operate is current when clicked.
            ok.Click += (s, e) => { m_elebar.Visible = false; m_curoperate.New_UpObjValue(false); };
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.Dock = DockStyle.Bottom;
            cancel.Click += (s, e) => { m_elebar.Visible = false; m_curoperate.New_UpObjValue(true); };
            m_elebar = new Panel();
            m_elebar.Size = new Size(220, 300);
            m_elebar.Visible = false;
            m_elebar.Controls.Add(m_elegrid);
            m_elebar.Controls.Add(ok);
            m_elebar.Controls.Add(cancel);
            m_drawpanel.Controls.Add(m_elebar);

            m_drawpanel.Paint += m_drawpanel_Paint;
            m_drawpanel.MouseDown += m_drawpanel_MouseDown;
            m_drawpanel.MouseMove += m_drawpanel_MouseMove;
            m_drawpanel.MouseUp += m_drawpanel_MouseUp;
            // Marks every key, arrows included, as input so it reaches KeyDown instead of moving
            // the focus to another control.
            m_drawpanel.PreviewKeyDown += (s, e) => { e.IsInputKey = true; };
            m_drawpanel.KeyDown += m_drawpanel_KeyDown;
        }

        /// <summary>
        /// Whether the angle box is up. It shows or hides at once, so it can take the focus
        /// straight away, and it comes up holding the angle on display.
        /// </summary>
        public bool New_ShowAng_IsShowTxt
        {
            get
            {
                return m_angShowTxt;
            }
            set
            {
                // Text is filled only on the change from hidden to shown and only while the
                // overlay is drawn; otherwise the box keeps its previous text.
                if (value && !m_angShowTxt && isAngleShown())
                {
                    // Whole degrees: a shown 89.6° gives "90".
                    New_ShowAng_TxtBox.Text = Math.Round(getShownAngle()).ToString();
                }
                m_angShowTxt = value;
                New_ShowAng_TxtBox.Visible = value;
            }
        }

        public Cursor N_MouseCursorType
        {
            get
            {
                return m_drawpanel.Cursor;
            }
            set
            {
                m_drawpanel.Cursor = value;
            }
        }

        #region houses and objects

        /// <summary>
        /// Starts an empty plan: one new house, no selection, no temporary objects.
        /// </summary>
        internal void ResetHouse()
        {
            // Edit boxes of dimension lines in every house are hidden first; once the houses are
            // dropped they could no longer be reached.
            hideBoxes(m_houses.Cast<House>().SelectMany(h => h.getObectList()));
            m_houses.Clear();
            ResetTempObject();
            // Grab points and the first-point cross belong to the old plan, so they are cleared
            // with it.
            m_grandpoints = null;
            YF_AddFirstPoint = null;
            m_curhouse = new House(this, "house");
            m_houses.Add(m_curhouse);
            m_Areal = 0;
        }

        public House getcurhouse()
        {
            return m_curhouse;
        }

        public systeminfo getsysteminfo()
        {
            return m_systeminfo;
        }

        public float getfloorheigth()
        {
            // Read from the current house, not from the m_floorheigth field.
            return m_curhouse.getfloorheigth();
        }

        public string getAppPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public long getNewID()
        {
            m_lastid++;
            return m_lastid;
        }

        internal void UseID(long id)
        {
            // Only raises the counter, so IDs read from a file are never issued again; loading 7
            // after 3 sets it to 7, and the next new ID is 8.
            if (id > m_lastid)
            {
                m_lastid = id;
            }
        }

        public DrawObject GetObjectByID(long id)
        {
            // Looks only in the current house; null when no object has that ID.
            return m_curhouse.getObectList().FirstOrDefault(d => d.getObjectID() == id);
        }

        /// <summary>
        /// "house" gives the houses themselves; any other class name the objects of that name in
        /// every house.
        /// </summary>
        public List<DrawObject> getObjList(string type)
        {
            if (type == "house")
            {
                return m_houses;
            }
            // Cast throws if any entry is not a House.
            return m_houses.Cast<House>().SelectMany(h => h.getObjList(type)).ToList();
        }

        public List<Wall> getWallList()
        {
            return getObjList("wall").Cast<Wall>().ToList();
        }

        public List<Wall> getNoSelfWallList(List<Wall> self)
        {
            return m_curhouse.getWallList(true).Where(w => !self.Contains(w)).ToList();
        }

        public List<DrawObject> GetCurHouseSelectObject()
        {
            return m_curhouse.getObectList().Where(d => d.isSelected()).ToList();
        }

        /// <summary>
        /// Returns the nearest object of that type within len, or null; close is written only when
        /// something is found.
        /// </summary>
        public DrawObject GetNearObject(PointH p, ref PointH close, int len, Object_Type type)
        {
            DrawObject near = null;
            // Starting at len drops anything farther away; with <= below, equal distances go to
            // the later object, so 80 then 80 keeps the second.
            float best = len;
            foreach (DrawObject d in m_curhouse.getObectList().Where(o => o.gettype() == type))
            {
                PointH n = null;
                float dist = d.getNearverticalPoint(p, ref n);
                if (n != null && dist <= best)
                {
                    best = dist;
                    near = d;
                    close = n;
                }
            }
            return near;
        }

        public void addObject(DrawObject o, bool b)
        {
            // The flag b is not used.
            m_curhouse.addObject(o);
        }

        public void addObjectBack(DrawObject o, bool b)
        {
            m_curhouse.addObjectBack(o);
        }

        public void AddTempObject(DrawObject o)
        {
            // Keeps each temporary object once, so it is not drawn twice.
            if (!m_tempobjects.Contains(o))
            {
                m_tempobjects.Add(o);
            }
        }

        /// <summary>
        /// Drops the temporary objects; the edit boxes of dropped dimension lines go with them.
        /// </summary>
        public void ResetTempObject()
        {
            hideBoxes(m_tempobjects);
            m_tempobjects.Clear();
        }

        private static void hideBoxes(IEnumerable<DrawObject> objs)
        {
            // Only dimension lines carry an edit box; other objects are skipped.
            foreach (CYNENORTextLine.TextLine t in objs.OfType<CYNENORTextLine.TextLine>())
            {
                t.showtxt.Visible = false;
            }
        }

        public void New_AddExceptionObject(DrawObject o)
        {
            m_exceptionobjects.Add(o);
        }

        /// <summary>
        /// There is no texture server: the wanted file is only listed.
        /// </summary>
        public void New_DownLoadNotFile_ForTieTu(string info)
        {
            m_NotFoundFiles.Add(info);
        }

        #endregion

        #region selection

        /// <summary>
        /// The first object hit, walls before the other objects; null on a miss. With bAddSelect
        /// the previous selection is cleared and the object hit is selected.
        /// </summary>
        public Hitinfo isHit(PointH p, int w, bool bAddSelect)
        {
            // Walls come first so they win over anything under them; Distinct keeps the first copy
            // of an object listed twice, leaving walls in front.
            List<DrawObject> objs = m_curhouse.getObjList("wall").Concat(m_curhouse.getObectList()).Distinct().ToList();
            return hitObjects(objs, p, w, bAddSelect);
        }

        public Hitinfo isHitWall(PointH p, int w, bool bAddSelect)
        {
            return hitObjects(m_curhouse.getObjList("wall").ToList(), p, w, bAddSelect);
        }

        private Hitinfo hitObjects(List<DrawObject> objs, PointH p, int w, bool bAddSelect)
        {
            if (bAddSelect)
            {
                // Clearing before the test means a miss also leaves nothing selected.
                cancelSelect();
            }
            foreach (DrawObject d in objs)
            {
                Hitinfo hit = d.isHit(p, w, bAddSelect);
                // A returned Hitinfo in state HIT_NONE counts as a miss and the search goes on.
                if (hit != null && hit.m_hitstate != HIT_STATE.HIT_NONE)
                {
                    // Filled in here, so the objects' own isHit need not set the object or the
                    // house.
                    hit.m_hitobject = d;
                    hit.m_hithouse = m_curhouse;
                    if (bAddSelect)
                    {
                        // Only the first object hit is selected.
                        d.m_selected = true;
                    }
                    return hit;
                }
            }
            return null;
        }

        public void cancelSelect()
        {
            // Only the current house is cleared; the property bar is hidden as well.
            foreach (DrawObject d in m_curhouse.getObectList())
            {
                d.m_selected = false;
            }
            m_elebar.Visible = false;
        }

        /// <summary>
        /// Leaves the current operation: no selection, grab points, element bar or temporary
        /// objects, and the default tool.
        /// </summary>
        public void finshEnd()
        {
            cancelSelect();
            ResetTempObject();
            m_grandpoints = null;
            // setcuroperate runs OnFinshOp on the tool being left.
            setcuroperate("Operator");
        }

        public void YYF_AddShowGrandPoints(List<PointH> pts)
        {
            m_grandpoints = pts;
        }

        public void New_SetAngle(bool show, PointH p1 = null, PointH p2 = null, PointH p3 = null)
        {
            m_angShow = show;
            // p1 is the vertex; the angle shown is between the rays from p1 to p2 and from p1 to
            // p3.
            m_angCenter = p1;
            m_angFrom = p2;
            m_angTo = p3;
        }

        /// <summary>
        /// Shows the element property bar, with the clicked object's data, beside the selected
        /// objects (at p when none is): above them, else below, else right of them, else left, so
        /// it does not cover the clicked object, and below the bars docked at the panel's top.
        /// </summary>
        public void New_ShowEleBar(PointH p)
        {
            // DefaultIfEmpty guarantees one rectangle, so Aggregate never sees an empty list; with
            // no selection the box is a zero-size rectangle at p.
            RectangleF box = GetCurHouseSelectObject().Select(d => d.getRect()).DefaultIfEmpty(new RectangleF(p, SizeF.Empty)).Aggregate(RectangleF.Union);
            Point a = ModelToScreen(box.Location);
            Point b = ModelToScreen(new PointF(box.Right, box.Bottom));
            // Bottom of the lowest bar docked at the top, or 0 when none is.
            int top = m_drawpanel.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Top).Select(c => c.Bottom).DefaultIfEmpty(0).Max();
            int w = m_elebar.Width;
            int h = m_elebar.Height;
            // Clamped positions, used only for the right and left placements.
            int x = Math.Max(0, Math.Min(a.X, m_drawpanel.Width - w));
            int y = Math.Max(top, Math.Min(a.Y, m_drawpanel.Height - h));
            // Panel 800x600, bar 220x300, top 30 and box from (100,400) to (200,450): 400-300=100
            // is at least 30, so the bar goes to (100,100).
            if (a.Y - h >= top)
            {
                m_elebar.Location = new Point(x, a.Y - h);
            }
            else if (b.Y + h <= m_drawpanel.Height)
            {
                m_elebar.Location = new Point(x, b.Y);
            }
            else if (b.X + w <= m_drawpanel.Width)
            {
                m_elebar.Location = new Point(b.X, y);
            }
            else
            {
                m_elebar.Location = new Point(Math.Max(0, a.X - w), y);
            }
            m_elegrid.SelectedObject = New_ClickMessage;
            m_elebar.Visible = true;
            m_elebar.BringToFront();
            // The caller fills the values after this call, so the grid reads them again once it returns.
            m_elebar.BeginInvoke((Action)m_elegrid.Refresh);
        }

        #endregion

        #region operates

        public void addoperate(string name, BaseOperate op)
        {
            // Registering a name again replaces the earlier operate.
            m_operates[name] = op;
        }

        public BaseOperate getOperateror(string name)
        {
            BaseOperate op;
            // Unknown names give null.
            m_operates.TryGetValue(name, out op);
            return op;
        }

        /// <summary>
        /// Makes the named operate current; naming the current one changes nothing.
        /// </summary>
        public void setcuroperate(string name)
        {
            // Compared by reference, so re-selecting the current tool neither ends nor restarts
            // it.
            if (m_curoperate != null && m_curoperate == getOperateror(name))
            {
                return;
            }
            if (m_curoperate != null)
            {
                m_curoperate.OnFinshOp();
            }
            // The name must be registered; OnBeginOp is called on whatever the lookup returns.
            m_curoperate = getOperateror(name);
            m_curoperate.OnBeginOp();
        }

        public void ActCommand(string cmd)
        {
            m_curoperate.ActCommand(cmd);
        }

        #endregion

        #region view

        public float FacttoScreen(int v)
        {
            // Returns the value unchanged as a float.
            return v;
        }

        public Point ModelToScreen(PointF p)
        {
            // Rounded to whole pixels.
            return new Point((int)Math.Round(p.X * ViewScale + m_viewOffset.X), (int)Math.Round(p.Y * ViewScale + m_viewOffset.Y));
        }

        private PointH ScreenToModel(Point p)
        {
            // Inverse of ModelToScreen, rounded to whole millimetres; screen (110,160) gives
            // (1000,2000), and one pixel is a step of 20 mm.
            return new PointH((float)Math.Round((p.X - m_viewOffset.X) / ViewScale), (float)Math.Round((p.Y - m_viewOffset.Y) / ViewScale));
        }

        private Matrix ViewMatrix()
        {
            // Same scale and offset as ModelToScreen but without rounding, so drawing code can use
            // model units directly.
            return new Matrix(ViewScale, 0, 0, ViewScale, m_viewOffset.X, m_viewOffset.Y);
        }

        public Graphics getGraphics()
        {
            // A Bitmap cannot be zero-sized, so a collapsed panel still gets a 1x1 buffer.
            if (m_buffer == null || m_buffer.Width != Math.Max(1, m_drawpanel.Width) || m_buffer.Height != Math.Max(1, m_drawpanel.Height))
            {
                // The old Graphics and bitmap are disposed before being replaced; the Graphics is
                // set only together with the bitmap.
                if (m_bufferGraphics != null)
                {
                    m_bufferGraphics.Dispose();
                    m_buffer.Dispose();
                }
                m_buffer = new Bitmap(Math.Max(1, m_drawpanel.Width), Math.Max(1, m_drawpanel.Height));
                m_bufferGraphics = Graphics.FromImage(m_buffer);
                m_bufferGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                // The transform is set once here, when the buffer is made, and holds for every
                // later draw.
                m_bufferGraphics.Transform = ViewMatrix();
            }
            return m_bufferGraphics;
        }

        public Graphics getWinGraphics()
        {
            // Draws straight to the screen, bypassing the buffer; the caller owns and disposes the
            // returned Graphics.
            Graphics g = m_drawpanel.CreateGraphics();
            g.Transform = ViewMatrix();
            return g;
        }

        /// <summary>
        /// Paints the back buffer (floors, walls, openings, temporary objects, then the overlays)
        /// and shows it.
        /// </summary>
        public void draw()
        {
            Graphics g = getGraphics();
            // Clear ignores the transform and whitens the whole bitmap.
            g.Clear(Color.White);
            foreach (DrawObject d in getDrawObjects())
            {
                d.draw();
            }
            // Iterates over a copy so drawing may change the temporary list.
            foreach (DrawObject d in m_tempobjects.ToList())
            {
                d.draw();
            }
            drawOverlays(g);
            // Paint then copies the buffer; false leaves child controls unpainted.
            m_drawpanel.Invalidate(false);
            if (m_smallmap != null)
            {
                m_smallmap.Invalidate();
            }
        }

        private void drawOverlays(Graphics g)
        {
            // The visible area in model units; an 800-pixel-wide panel spans 16000 mm.
            RectangleF view = new RectangleF(-m_viewOffset.X / ViewScale, -m_viewOffset.Y / ViewScale, m_drawpanel.Width / ViewScale, m_drawpanel.Height / ViewScale);
            // A zero-width pen draws one pixel wide whatever the transform.
            using (Pen guide = new Pen(Color.FromArgb(0, 153, 255), 0))
            {
                guide.DashStyle = DashStyle.Dash;
                if (XLine != 0)
                {
                    g.DrawLine(guide, XLine, view.Top, XLine, view.Bottom);
                }
                if (YLine != 0)
                {
                    g.DrawLine(guide, view.Left, YLine, view.Right, YLine);
                }
            }
            // Four pixels in model units: 80 mm.
            float mark = 4 / ViewScale;
            if (YF_AddFirstPoint != null)
            {
                using (Pen red = new Pen(Color.Red, 0))
                {
                    g.DrawLine(red, YF_AddFirstPoint.X - mark, YF_AddFirstPoint.Y, YF_AddFirstPoint.X + mark, YF_AddFirstPoint.Y);
                    g.DrawLine(red, YF_AddFirstPoint.X, YF_AddFirstPoint.Y - mark, YF_AddFirstPoint.X, YF_AddFirstPoint.Y + mark);
                }
            }
            if (m_grandpoints != null)
            {
                foreach (PointH p in m_grandpoints)
                {
                    g.FillRectangle(Brushes.Orange, p.X - mark, p.Y - mark, 2 * mark, 2 * mark);
                }
            }
            if (isAngleShown())
            {
                float deg = getShownAngle();
                Point sp = ModelToScreen(m_angCenter);
                // The transform is saved and reset so the label is drawn in pixels at a fixed
                // size, then restored for later drawing.
                GraphicsState state = g.Save();
                g.ResetTransform();
                using (Font f = new Font(FontFamily.GenericSansSerif, 9))
                {
                    g.DrawString(Math.Round(deg).ToString() + "°", f, Brushes.Blue, sp.X + 6, sp.Y + 6);
                }
                g.Restore(state);
                // Keeps the angle box just under the label, 18 pixels lower.
                New_ShowAng_TxtBox.Location = new Point(sp.X + 6, sp.Y + 24);
            }
        }

        private bool isAngleShown()
        {
            return m_angShow && m_angCenter != null && m_angFrom != null && m_angTo != null;
        }

        private float getShownAngle()
        {
            // Radians to degrees.
            return CalTool.Get2LineAngle(m_angCenter, m_angFrom, m_angCenter, m_angTo) * 180f / (float)Math.PI;
        }

        /// <summary>
        /// The box around every wall, or an empty rectangle for an empty plan.
        /// </summary>
        internal RectangleF getPlanRect()
        {
            List<Wall> walls = m_curhouse.getWallList(true);
            if (walls.Count == 0)
            {
                return RectangleF.Empty;
            }
            // Union of every wall's rectangle.
            return walls.Select(w => w.getRect()).Aggregate(RectangleF.Union);
        }

        /// <summary>
        /// The overview: every object's small-map drawing scaled to fit size.
        /// </summary>
        public void DrawSmallMap(Graphics g, Size size)
        {
            g.Clear(Color.White);
            RectangleF r = getPlanRect();
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            // Fits the plan with a 5-pixel margin per side; a 10000x5000 plan in 210x110 gives
            // min(200/10000, 100/5000) = 0.02.
            float s = Math.Min((size.Width - 10) / r.Width, (size.Height - 10) / r.Height);
            // Each call is prepended, so a point is first moved so the plan centre is at the
            // origin, then scaled, then moved to the canvas centre.
            g.TranslateTransform(size.Width / 2f, size.Height / 2f);
            g.ScaleTransform(s, s);
            g.TranslateTransform(-(r.Left + r.Width / 2), -(r.Top + r.Height / 2));
            PointH c = new PointH(r.Left + r.Width / 2, r.Top + r.Height / 2);
            foreach (DrawObject d in getDrawObjects())
            {
                d.New_DrawSmallMap(g, c);
            }
        }

        /// <summary>
        /// The objects of the current house in drawing order: floors, walls, openings, compose
        /// groups. A copy, since drawing a degenerate wall takes it out of the house.
        /// </summary>
        internal List<DrawObject> getDrawObjects()
        {
            // Objects of any other class name are not drawn from this list.
            return new string[] { "floor", "wall", "door", "window", "balcony", "composegroup" }.SelectMany(t => m_curhouse.getObjList(t)).ToList();
        }

        #endregion

        #region panel events

        private void m_drawpanel_Paint(object sender, PaintEventArgs e)
        {
            // Redraws only when the buffer is missing or the panel was resized; otherwise the last
            // drawing is copied.
            if (m_buffer == null || m_buffer.Width != m_drawpanel.Width || m_buffer.Height != m_drawpanel.Height)
            {
                draw();
            }
            // Copied pixel for pixel, since the buffer matches the panel size.
            e.Graphics.DrawImageUnscaled(m_buffer, 0, 0);
        }

        private void m_drawpanel_MouseDown(object sender, MouseEventArgs e)
        {
            // A press on the drawing gives it the keys again, as after a dialog.
            m_drawpanel.Focus();
            // Already rounded to millimetres; the int casts pass whole values to the operate.
            PointH p = ScreenToModel(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Other buttons are not passed on.
                m_curoperate.mousedown(MOUSE_TYPE.MOUSE_LEFT_DOWN, (int)p.X, (int)p.Y);
            }
            else if (e.Button == MouseButtons.Right && hitObjects(GetCurHouseSelectObject().Where(d => d.ClassName == "wall").ToList(), p, 50, false) == null)
            {
                // A right press on the selected wall is kept from the operate, so the wall stays in
                // hand for the context menu; its release still goes on.
                m_curoperate.mousedown(MOUSE_TYPE.MOUSE_RIGHT_DOWN, (int)p.X, (int)p.Y);
            }
        }

        private void m_drawpanel_MouseMove(object sender, MouseEventArgs e)
        {
            PointH p = ScreenToModel(e.Location);
            // Reports LEFT_DOWN only while the left button is held; a move with any other button
            // counts as LEFT_UP.
            m_curoperate.mousemove(e.Button == MouseButtons.Left ? MOUSE_TYPE.MOUSE_LEFT_DOWN : MOUSE_TYPE.MOUSE_LEFT_UP, (int)p.X, (int)p.Y);
        }

        private void m_drawpanel_MouseUp(object sender, MouseEventArgs e)
        {
            PointH p = ScreenToModel(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                m_curoperate.mouseup(MOUSE_TYPE.MOUSE_LEFT_UP, (int)p.X, (int)p.Y);
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right release always reaches the operate, even when its press was held back.
                m_curoperate.mouseup(MOUSE_TYPE.MOUSE_RIGHT_UP, (int)p.X, (int)p.Y);
            }
        }

        /// <summary>
        /// A key goes to the operate's OnkeyDown, then to New_KeyDown by name: "0"…"9",
        /// "escape", "space", "up", "down", "left", "right".
        /// </summary>
        private void m_drawpanel_KeyDown(object sender, KeyEventArgs e)
        {
            // The operate sees every key first, named or not.
            m_curoperate.OnkeyDown(sender, e);
            string name = null;
            if (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9)
            {
                // Top-row and keypad digits give the same name, so 5 on either is "5".
                name = (e.KeyCode - Keys.D0).ToString();
            }
            else if (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)
            {
                name = (e.KeyCode - Keys.NumPad0).ToString();
            }
            else if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Space || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                // Enum name in lower case: Keys.Escape gives "escape".
                name = e.KeyCode.ToString().ToLower();
            }
            if (name != null)
            {
                m_curoperate.New_KeyDown(name);
            }
        }

        private void New_ShowAng_TxtBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter, on release, creates the wall; other keys just edit the text.
            if (e.KeyCode == Keys.Return)
            {
                m_curoperate.ActCommand("CreateWallByAngle");
                // The box is hidden after the command runs.
                New_ShowAng_IsShowTxt = false;
                draw();
            }
        }

        #endregion
    }
}
