/*
 * Runs the wall tool of a floor-plan scene: it builds the tool's right-click menu and option bar,
 * starts outer, inner or free-standing wall creation from string commands, and sizes the current
 * wall from typed lengths and angles. It also builds preset rectangular or L-shaped rooms as
 * linked temporary walls, deletes selected walls while removing or merging the rooms they bounded,
 * and cuts openings into the current wall. m_CurWall and m_CreateState are the state these paths
 * share: creation moves through FIRST, NEXT and FINISH, and cancel, Escape and resetoption all
 * fall back to FINISH through FinishCreate. InitUI must run before OnBeginOp, which attaches the
 * menu InitUI creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
 
using System.Drawing.Text;
using System.Drawing.Design;
using ScenseBase;
using CXML_XMLHelper;
 

 
 
namespace ElteRel
{
    public partial class WallOperate : BaseOperate
    {
        /// <summary>
        /// Right-click menu for this tool; created in InitUI and attached to the draw panel by
        /// OnBeginOp.
        /// </summary>
        private ContextMenuStrip m_CtrcontextMenuwall;
        private ToolStripMenuItem m_CtrFinishUnclose;
        private ToolStripMenuItem m_CtrFinishClose;
        private ToolStripSeparator m_CtrtoolStripSeparator1;
        private ToolStripMenuItem m_CtrWallDel;
        private ToolStripMenuItem m_CtrProperty;
        private ToolStripMenuItem m_CtrCancel;
        private ToolStripMenuItem m_CtrBreak;
        private ToolStripMenuItem m_CtrBigBreak;
        private ShowOption m_ShowOption;
        /// <summary>
        /// Set by the createOutWall command to whether the scene draws walls by their centre line.
        /// </summary>
        private bool m_Createwall_Type { get; set; }
        PointH m_mouseDownpos = null;
        List<Wall> m_hitWalls = new List<Wall>();
        PointH m_textboxLength = new PointH();
        PointH m_textboxAngle = new PointH();
        public FormCreateWall m_fromCreateWall = null;
        /// <summary>
        /// Style name handed to new walls: outer wall by default, switched by the createInWall,
        /// inwall and outwall commands.
        /// </summary>
        string m_wallstyle = "外墙";
        List<Room> m_selectrooms = new List<Room>();
        /// <summary>
        /// Cleared together with m_selectrooms by DrawInit at the start of each batch.
        /// </summary>
        Room m_curRoom = null; 
        Room m_createroom = null;
        int m_close = 0;                    // 表示闭合
        int m_LastwallFlag = 0;
        /// <summary>
        /// Wall being created, or the wall the menu actions work on; cleared by cancel, Escape,
        /// DrawInit and OnFinshOp.
        /// </summary>
        Wall m_CurWall = null;
        /// <summary>
        /// Previous wall in a chain; N_TextAddWall_ByAng measures a typed angle against its
        /// direction and starts the new wall at its end point.
        /// </summary>
        Wall m_lastwall = null;
        /// <summary>
        /// After the createroom command this holds the linked temporary walls of the preset room.
        /// </summary>
        List<Wall> m_curwallarray = new List<Wall>();
        List<Wall> m_lastwallarray = new List<Wall>();
        /// <summary>
        /// Last right-click position; Property_Click hit-tests walls here.
        /// </summary>
        PointH m_mouserightpos = new PointH(0,0); // 初始右键的位置
        /// <summary>
        /// Starts in FINISH, so no wall is being drawn until a create command or DrawInit changes
        /// it.
        /// </summary>
        WALL_CREATE_STATE m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
        WALL_Click_STATE m_Last_ClickState = WALL_Click_STATE.SelectFirst;  // 增加临时变量，用于控制增加墙的时候，右键取消的位置  20180202
        Hitinfo YYF_Last_Hitinfo = new Hitinfo ();  // 增加临时变量 YYF_Last_Hitinfo，用于控制批量删除墙时候的拖拽问题  20180202
        PointH YYF_Last_HitPoint = new PointH ();

        private List<Wall> m_arraylist = new List<Wall>();   // 这个东西记录的墙的容器，用于移动的时候限制是不是和原来的墙有冲突

        /// <summary>
        /// True only after the createroom command; every other create command sets it back to
        /// false.
        /// </summary>
        bool m_CreateRoom = false;
        //用于多选点墙
        public int MouseClickState = 0;//1:down 2:up

        public PointH SlectPointCorrsPoint = new PointH();//编辑模式选中点的对应的另一点

        public PointH MoveWallCenterpoint = new PointH();

        public PointH YYF_Mouse_downPoint = new PointH ();

        public bool m_MovePointOrWall = true;   // 表示用户是选中的是墙的点，还是墙  true 表示选中的是墙的点  false 表示的选中的是墙

        public CYNENORTextLine.TextLine textlen_1 = null;      // 每个墙都包含一个文本行，一个墙面有4个墙，所以有4个文本行，还有一个上表面下表面的一个文本行
        public CYNENORTextLine.TextLine textlen_2 = null;
        public CYNENORTextLine.TextLine textlen_3 = null;
        public CYNENORTextLine.TextLine textlen_4 = null;

        public CYNENORTextLine.TextLine textlen_center = null;




        /// <summary>
        /// Passes no scene to the base; InitUI and most methods here dereference m_scene, so a
        /// scene must be in place before they run.
        /// </summary>
        public WallOperate() : base(null,"WallOperate")
        {
        }
        public WallOperate(Scene sc) : base(sc,"WallOperate")
        {
        }

        /// <summary>
        /// Order matters here: the room operator is registered and initialised first, then the wall
        /// menu and option bar are built.
        /// </summary>
        public override void InitUI()
        {
            // The wall tool relies on a room operator existing in the scene under the key
            // RoomOperater, so it creates and registers one itself.
            BaseOperate bopera = new RoomOperater(m_scene);
           m_scene.addoperate("RoomOperater",bopera);
            bopera.InitUI();

            // The five menu entries are delete, property, cancel, break and opening, each bound to
            // a handler below.
            m_CtrWallDel = new ToolStripMenuItem("删除", null, WallDel_Click);
            m_CtrProperty = new ToolStripMenuItem("属性", null, Property_Click);
            m_CtrCancel = new ToolStripMenuItem("取消", null, Cancel_Click);
            m_CtrBreak = new ToolStripMenuItem("打断", null, Break_Click);
            m_CtrBigBreak = new ToolStripMenuItem("开口", null, m_CtrBigBreak_Click);
            m_CtrcontextMenuwall = new ContextMenuStrip();
            m_CtrcontextMenuwall.Items.AddRange(new ToolStripItem[] { m_CtrWallDel, m_CtrProperty, m_CtrCancel, m_CtrBreak, m_CtrBigBreak });

            // The option bar raises delete, lock and split events, handled by methods of this
            // class, and is docked along the top of the draw panel.
            m_ShowOption = new ShowOption();
            m_ShowOption.OnDeleteWall += m_ShowOption_OnDeleteWall;
            m_ShowOption.OnLockWall += m_ShowOption_OnLockWall;
            m_ShowOption.OnSplitWall += m_ShowOption_OnSplitWall;
            m_ShowOption.Dock = DockStyle.Top;
            m_scene.m_drawpanel.Controls.Add(m_ShowOption);
        }

        /// <summary>
        /// Cuts an opening that fills the wall's clear length between its two ends. Nothing happens
        /// when no wall is current.
        /// </summary>
        private void m_CtrBigBreak_Click(object sender, EventArgs e)
        {
            // The opening's width and centre are derived from m_CurWall's start, end and four
            // corner points, so a current wall is required.
            if (m_CurWall == null)
                return;
            PointH newd = new PointH();
            PointH newd1 = new PointH();
            // For the start end, GetClosePt is taken for both start corners against the start–end
            // line, and the one nearer the end point is kept. For example, with a wall along x
            // from 0 to 100, if those points lie at x 10 and x 0, the one at 10 wins.
            PointH temp = CalTool.GetClosePt(m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), m_CurWall.getstart2point(), true);
            PointH temp1 = CalTool.GetClosePt(m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), m_CurWall.getstart1point(), true);
            if (CalTool.GetLineLength(temp, m_CurWall.getEndpoint()) < CalTool.GetLineLength(temp1, m_CurWall.getEndpoint()))
            {
                newd1 = temp;
            }
            else
            {
                newd1 = temp1;
            }
            PointH temp2 = new PointH();
            // The same rule at the other end keeps the point nearer the start point. Continuing
            // the example, of x 90 and x 100 the one at 90 is kept, so the opening runs from 10 to
            // 90.
            PointH temp3 = CalTool.GetClosePt(m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), m_CurWall.getend2point(), true);
            PointH temp4 = CalTool.GetClosePt(m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), m_CurWall.getend1point(), true);
            if (CalTool.GetLineLength(temp3, m_CurWall.getStartpoint()) < CalTool.GetLineLength(temp4, m_CurWall.getStartpoint()))
            {
                temp2 = temp3;
            }
            else
            {
                temp2 = temp4;
            }


            // First guess at the opening centre: the midpoint of the two kept points, x 50 in the
            // example.
            newd = new PointH((newd1.X + temp2.X) / 2, (newd1.Y + temp2.Y) / 2);

            // The centre is then taken onto each side line (start1–end1 and start2–end2), and the
            // midpoint of those two points becomes the final centre, so the opening sits halfway
            // across the wall thickness.
            PointH pts2 = CalTool.GetClosePt(m_CurWall.getstart1point(), m_CurWall.getend1point(), newd , true);
            PointH pts3 = CalTool.GetClosePt(m_CurWall.getstart2point(), m_CurWall.getend2point(), newd, true);

            newd = new PointH((pts2.X + pts3.X) / 2, (pts2.Y + pts3.Y) / 2);






            // The opening is made as a door object of kind 开口 through a door operator bound to
            // this scene.
            CXMTDOOR.DoorOperate dopera = new CXMTDOOR.DoorOperate();
            dopera.setScene(m_scene);
            CXMTDOOR.DOOR newdoo = dopera.NewDoor("开口") ;
            // Width is the distance between the two kept points, 80 in the example.
            newdoo.Doorwidth  = (float)CalTool.GetLineLength(newd1, temp2);
            // Scales the door body from its BodyRect size to the computed width and the door's own
            // thickness.
            newdoo.scale(newdoo.Doorwidth / newdoo.Door.BodyRect.Width, newdoo.DoorThickness / newdoo.Door.BodyRect.Height);
            newdoo.Move(newd);
            newdoo.insertPt = newd;
            float angle = CalTool.GetLineAngle(m_CurWall.getStartpoint(), m_CurWall.getEndpoint());
            // Rotates by a full turn minus the wall's angle from GetLineAngle, i.e. the wall angle
            // in the opposite sense, about the opening centre.
            newdoo.rotate(newd, (float)(Math.PI * 2 - angle));
            // The door is tied to the wall and fitted to it before the wall stores it and rebuilds
            // its points around its doors.
            newdoo.setWall(m_CurWall);
            newdoo.LineToWall();
            m_CurWall.addDoor(newdoo);
            m_CurWall.DoorToPts();
            // Finally registered with the scene so it is drawn; redraw shows the cut.
            m_scene.addObject(newdoo, false);
            redraw();
        }

        /// <summary>
        /// Opens the property view of the wall under the last right-click position.
        /// </summary>
        private void Property_Click(object sender, EventArgs e)
        {
            // Hit-test with a tolerance of 100 at m_mouserightpos, not at the current mouse
            // position.
            Hitinfo hit = m_scene.isHitWall(m_mouserightpos, 100, false);
            if (hit != null)
            {
                if (hit.m_hitstate == HIT_STATE.HIT_NONE)
                {
                    return;
                }
                DrawObject obj = hit.m_hitobject;
                // Any hit that is not a wall is ignored, and m_CurWall then keeps its previous
                // value.
                if (obj.gettype() != Object_Type.WALL)
                { 
                    return;
                }
                m_CurWall = (Wall)obj;
                m_CurWall.onProperty();
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            cancel_click();
        }



        /// <summary>
        /// Abandons the wall being drawn and ends creation mode. Unlike Escape, it acts in any
        /// state and also clears the scene's N_IsDrawWall flag.
        /// </summary>
        private void cancel_click()
        { 
            m_scene.XLine = 0;
            m_scene.YLine = 0;
            m_scene.YF_AddFirstPoint = null;  // 墙重新计算

            // While a chain is in its NEXT stage, the walls meeting the current wall's start point
            // are recomputed. This relies on m_CurWall being set whenever the state is NEXT.
            if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
            {
                PointH pt = m_CurWall.getStartpoint();
                PointWallreCal(pt);
            }

            // The length text box of the abandoned wall is hidden and unmarked so it no longer
            // shows or takes input.
            if (m_CurWall != null)
            {
                if (m_CurWall.m_textline != null)
                {
                    m_CurWall.m_textline.showtxt.Visible = false;
                    m_CurWall.m_textline.m_IsAddTxtLine = false;
                }
            }
            m_CurWall = null;
            // State goes to FINISH before FinishCreate runs.
            m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;  // 墙重建完成
            FinishCreate ();  
            // Turns off the scene's wall-drawing flag that the createInWall command turns on.
            m_scene.N_Paramets.N_IsDrawWall = false; 

            redraw();

        }

        /// <summary>
        /// Breaks the current wall by inserting a hidden opening at its middle that is one third of
        /// its length wide.
        /// </summary>
        private void Break_Click(object sender, EventArgs e)
        {
            if (m_CurWall == null)
                return;
            PointH startd = new PointH();
            PointH endd = new PointH();
            // When DWType is 1, length and middle are taken from the wall's start and end points.
            // Otherwise they come from the midpoints of its start corners and of its end corners.
            if (m_CurWall.DWType == 1)
            {
                startd = m_CurWall.getStartpoint();
                endd = m_CurWall.getEndpoint();
            }
            else
            {
                startd = new PointH((m_CurWall.getstart1point().X + m_CurWall.getstart2point().X) / 2,
                    (m_CurWall.getstart1point().Y + m_CurWall.getstart2point().Y) / 2);
                endd = new PointH((m_CurWall.getend1point().X + m_CurWall.getend2point().X) / 2,
                    (m_CurWall.getend1point().Y + m_CurWall.getend2point().Y) / 2);
            }
            // The rotation angle always comes from the start and end points, whichever way the
            // length was measured.
            float angle = CalTool.GetLineAngle(m_CurWall.getStartpoint(), m_CurWall.getEndpoint());
            float length = (float)CalTool.GetLineLength(startd, endd);
            PointH newd = new PointH((startd.X + endd.X) / 2, (startd.Y + endd.Y) / 2);

            CXMTDOOR.DoorOperate dopera = new CXMTDOOR.DoorOperate();
            dopera.setScene(m_scene);
            CXMTDOOR.DOOR newdoo = dopera.NewDoor("开口");
            // For example, a length of 300 gives a width of 100 centred at the 150 mark, leaving
            // 100 of wall on each side.
            newdoo.Doorwidth  = length * 1 / 3;
            newdoo.scale(newdoo.Doorwidth / newdoo.Door.BodyRect.Width, newdoo.DoorThickness / newdoo.Door.BodyRect.Height);
            newdoo.Move(newd);
            newdoo.insertPt = newd;
            newdoo.rotate(newd, (float)(Math.PI * 2 - angle));
            // Unlike the opening command, this one is added with visible set to false.
            newdoo.visible = false;
            newdoo.setWall(m_CurWall);
            newdoo.LineToWall();
            m_CurWall.addDoor(newdoo);
            m_CurWall.DoorToPts();
            m_scene.addObject(newdoo, false);
            redraw();
        }

        /// <summary>
        /// The menu's delete entry uses the same confirmed delete path as other delete requests.
        /// </summary>
        private void WallDel_Click(object sender, EventArgs e)
        {
            New_DeleteObj();
        }

        /// <summary>
        /// 响应 属性需求
        /// </summary>
        public override void New_UpObjValue( bool isClose )
        {
            // Applies the values from the scene's property panel to the current wall; nothing
            // happens when no wall is current. When isClose is true, only the panel flag on the
            // wall is cleared and no value is applied.
            if (m_CurWall != null)
            {
                if (isClose)
                {
                    // 取消操作
                    m_CurWall.Show_Sbk = false;
                }
                else {
                    // Height, width and elevation are copied from New_ClickMessage before the wall
                    // type is looked at.
                    float notheight = m_scene.New_ClickMessage.Y_N_Gao;
                    m_CurWall.wallwidth = m_scene.New_ClickMessage.Y_N_Kuan;
                    m_CurWall.wallheight = notheight;
                    m_CurWall.m_elev = m_scene.New_ClickMessage.Y_N_Z;
                    WallType newType = new WallType();

                    // The type arrives as a name string; if it does not parse, TryParse leaves
                    // newType at the enum's zero value.
                    Enum.TryParse(m_scene.New_ClickMessage.N_WallType, out newType);
                    
                    // A free-standing wall gets its outline rebuilt around its centre line, and
                    // its doors, windows and balconies are recomputed against the new outline.
                    if (newType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
                    {
                        // 设置成中心点墙
                        m_CurWall.N_WallType = newType;
                        m_CurWall.Fill_Center_Wall();
                        m_CurWall.ReCalDoorWindowBalcony();
                    }
                    else if (newType == WallType.CYNENOR_WALLTYPE_GENERAL)
                    {
                        // 设置成线性墙
                        m_CurWall.N_WallType = newType;

                        // A general wall makes the whole current house recompute. The ground
                        // centre of every room bordering this wall is then recomputed.
                        ReCalHouse(m_scene.getcurhouse());
                    
                        // This Room is only used to call getRoomsByWall and is not added to the
                        // house.
                        Room rr = new Room(m_scene, "fangjian");

                        // Each related room's ground then recomputes its centre through
                        // New_CalCenter.
                        List<Room> relationRoom = rr.getRoomsByWall(m_CurWall);
                        foreach (Room tempRoom in relationRoom)
                        {
                            Ground gg = tempRoom.getground();
                            gg.New_CalCenter();
                            // 重新计算房间中心点
                        }
                    }
                    else if ((m_CurWall.N_WallType != WallType.Wall_Arc) && (newType == WallType.Wall_Arc))
                    {
                        // 圆弧墙
                        m_CurWall.N_WallType = newType;
                        // The arc branch runs only when the wall changes into an arc wall, not
                        // when it already is one. The arc centre is offset from the wall centre
                        // using a helper point at one sixth of the wall length.
                        PointH newcenter = m_CurWall.New_CalCenter();
                        double lenth = CalTool.GetLineLength(m_CurWall.getStartpoint(), m_CurWall.getEndpoint());

                        // 计算圆弧墙的中心点方法：

                        PointF tempcenter = CalTool.Cal_LineCenterPoint(m_CurWall.getStartpoint(),m_CurWall.getEndpoint(),Convert.ToSingle(lenth / 6.0f));
                        // The helper point's x is subtracted from the wall centre and its y is
                        // added.
                        PointH newArcCenter = new PointH(newcenter.X - tempcenter.X, newcenter.Y + tempcenter.Y);
                        m_CurWall.New_CalThisIsArc (newArcCenter);
                    }
                    // Whatever the type, the panel values are stored on the wall, the house data
                    // is recomputed and the scene redrawn.
                    m_CurWall.Set_Skb(m_scene.New_ClickMessage);
                    New_ReCalAllData(m_scene.getcurhouse());
                    m_scene.draw();
                }
            }
        }

        /// <summary>
        /// 删除墙
        /// </summary>
        public override void New_DeleteObj()
        {
            // Deletes the walls in the current house selection after an OK/Cancel prompt. An empty
            // selection returns without asking.
            List<DrawObject> hSelects = m_scene.GetCurHouseSelectObject();
            if (hSelects.Count == 0)
                return;
            // Only OK deletes; Cancel leaves the selection and rooms untouched.
            if (MessageBox.Show("确定删除吗?", "提示", MessageBoxButtons.OKCancel
                , MessageBoxIcon.Warning) == DialogResult.OK)
            {
                foreach( DrawObject db in hSelects)
                {
                    // Selected objects whose ClassName is not wall are skipped.
                    if (db.ClassName == "wall")
                    {
                        Wall curWall = (Wall)db;
                        // Rooms are rebuilt by delwall before the wall leaves the house, because
                        // getRoomsByWall needs the wall still in place.
                        delwall(curWall);
                        // 重新计算墙体的 相关数据
                        PointH ps = new PointH (curWall.getStartpoint().X, curWall.getStartpoint().Y);
                        // The end coordinates are copied into new points first, so the
                        // recalculation below does not hold on to the removed wall's own point
                        // objects.
                        PointH pe = new PointH (curWall.getEndpoint().X, curWall.getEndpoint().Y);

                        // Removes the wall object from the current house.
                        m_scene.getcurhouse().delObject(db);

                        // Walls meeting at either freed end are recomputed, then everything is
                        // recomputed again. This happens once for each deleted wall.
                        PointWallreCal(ps);
                        PointWallreCal(pe);
                        ReCalAll();
                    }
                }

                // Redraw and the scene's finishing step run once after the whole loop.
                redraw();
                //更新被删除的
                m_scene.finshEnd();
            }

        }

        // 这里删除只是删除 墙对象,还没有删除墙体部分，没有重新构建 房间
        public void delwall(Wall delwall)
        {
            // Removes the wall's own objects first; the rooms are then fixed according to how many
            // rooms the wall bordered.
            delwall.delwallobj();
            // This Room is only used to call getRoomsByWall and is not added to the house.
            Room rr = new Room(m_scene, "房间");
            // 修改房间，重新构建房间
            List<Room> relationRoom = rr.getRoomsByWall(delwall);

            // 先判断影响几个房间 
            // 平常用户的  ===> 只会影响一个房间 
            // 中间墙迁移功能  ==》 会影响多个房间
            List<Wall> StartWalls=  new List<Wall >();
            // Start and end neighbours are found by comparing end points with ==, skipping the
            // wall itself.
            List<Wall> EndWalls = new List<Wall>();

            foreach (Wall cwall in m_scene.getcurhouse().getWallList(true))
            {
                if (cwall == delwall)
                {

                }
                else
                { 
                if (cwall.getStartpoint() == delwall.getStartpoint() || cwall.getEndpoint() == delwall.getStartpoint())
                {                   
                    StartWalls.Add(cwall);                   
                }
                if (cwall.getStartpoint() == delwall.getEndpoint() || cwall.getEndpoint() == delwall.getEndpoint())
                {
                    EndWalls .Add (cwall );
                }
                }
            }

            // With no related room nothing changes; with more than two rooms nothing changes
            // either.
            if (relationRoom.Count == 0)
            {
              
            }
            else if (relationRoom.Count == 1)
            {
                // One room: its ground leaves the house and the room leaves the room list.
                Room newr = relationRoom[0];
                Ground ggg = newr.getground();
                m_scene.getcurhouse().delObject(ggg);
                m_scene.getcurhouse().getRoomList().Remove(newr);
            }
            else if (relationRoom.Count == 2)
            {
                //count == 2 x y 然后删除delwall 然后就是x y两个房间然后除了  x delwall y相同的线 构成新的房间;
                Room newroomx = relationRoom[0];
                // Two rooms are merged: the new room keeps every wall that belongs to exactly one
                // of them. For example, x with walls a,b,c,d and y with d,e,f,g merge into
                // a,b,c,e,f,g when d is deleted. Any other wall shared by both is dropped as well.
                Room newroomy = relationRoom[1];
                // Each wall is added at most once, guarded by the Contains check.
                List<Wall> newwallarray = new List<Wall>();
                foreach (Wall w in newroomx.getwalls())
                {
                    if (w == delwall)
                    {
                        continue;
                    }
                    // A wall already collected is not added twice.
                    if (!newwallarray.Contains(w))
                    {
                        // A wall found in both rooms is left out, because it would lie inside the
                        // merged room.
                        if (newroomy.getwalls().Contains(w))
                        {

                        }
                        else
                        {
                            newwallarray.Add(w);
                        }

                    }
                }
                foreach (Wall w in newroomy.getwalls())
                {
                    if (w == delwall)
                    {
                        continue;
                    }
                    if (!newwallarray.Contains(w))
                    {
                        if (newroomx.getwalls().Contains(w))
                        {

                        }
                        else
                        {
                            newwallarray.Add(w);
                        }
                    }

                }
                // Both old rooms and their grounds are removed before the merged room is added.
                Ground ggg = newroomx.getground();
                m_scene.getcurhouse().delObject(ggg);
                m_scene.getcurhouse().getRoomList().Remove(newroomx);
               Ground gggg = newroomy.getground();
                m_scene.getcurhouse().delObject(gggg);
                m_scene.getcurhouse().getRoomList().Remove(newroomy);
                // The merged room is built from the collected walls, passed to SetWalls with null
                // as its second argument.
                Room cur = new Room(m_scene, "房间");
                cur.SetWalls(newwallarray, null);
                m_scene.getcurhouse().AddRoom (cur);
            }



        }

        public override void downenter()
        {
        }

        /// <summary>
        /// Finishes a free-standing wall at a typed length. The end point is moved to len along the
        /// start→end direction, the outline is rebuilt around the centre line, the wall is added
        /// and its dimensions are hidden.
        /// </summary>
        public void N_TextAdd_AlongWall(float len)
        {
            if (m_CurWall != null)
            {
                PointH ps = CalTool.Get_PointMovePoint(m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), len);
                m_CurWall.setendPoint(ps);
                m_CurWall.Fill_Center_Wall();
                addWall(m_CurWall);
                m_CurWall.New_SetShowDim(false, false);
                YYFFinishCreate_AloneWall();
            }
        
        }

        /// <summary>
        /// Turns the chain's next wall so it makes a typed angle, in degrees, with the previous
        /// wall. It keeps its current length and starts at the previous wall's end. It acts only in
        /// the NEXT stage with a previous wall.
        /// </summary>
        public void N_TextAddWall_ByAng (float angle) 
        {
            if (m_CurWall != null)
            {
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                {
                    if (m_lastwall != null)
                    {
                        // The previous wall's end→start direction is turned into degrees with its
                        // sign flipped; the typed angle is added to it.
                        double templast = -CalTool.GetLineAngle(m_lastwall.getEndpoint(), m_lastwall.getStartpoint()) * 180 / Math.PI;

                        double prtangle = templast + angle;
                        // Converted back to radians with the sign flipped again. For example, a
                        // reference of 0 and an input of 90 give -π/2 here.
                        angle = Convert.ToSingle (-prtangle /180 * Math.PI );
                        PointH endpt = m_lastwall.getEndpoint();
                        float lenth = Convert.ToSingle(CalTool.GetLineLength(m_CurWall.getStartpoint(), m_CurWall.getEndpoint()));
                        // The new end is placed at the current wall's length from the previous
                        // end. Y is subtracted, so in the example, where sin is -1, the end lands
                        // len below in y.
                        float Tempx = (float)(lenth * Math.Cos(angle));
                        float Tempy = (float)(lenth * Math.Sin(angle));

                        float newx = endpt.X + Tempx;
                        float newy = endpt.Y - Tempy;

                        // Moves the wall end with a tolerance of 10, recomputes the drawn chain
                        // and hides the angle input.
                        VALLELIA_CreateWallMove(new PointH(newx, newy), 10f, false);
                        YYF_CalDrawWall();
                        m_scene.New_SetAngle(false);
                    }
                }

            }
        }

        /// <summary>
        /// Applies a typed length to the current wall. It is measured on the centre line in
        /// centre-line draw mode, otherwise along the wall's first side line.
        /// </summary>
        public void N_TextAddWall(float len)
        {
            if (m_CurWall != null)
            {
                PointH nextpn = new PointH();
              
                
                if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                {
                     nextpn = VALLELIA_CalWallEndPoint(m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), len);
                    PointH s = m_CurWall.getStartpoint();

                    // A result equal to the start point would give a zero-length wall, so the
                    // input is ignored.
                    if (nextpn.X == s.X && s.Y == nextpn.Y)
                    {
                        return;
                    }
                   
                }
                else
                {
                    nextpn = VALLELIA_CalWallEndPoint(m_CurWall.getstart1point(), m_CurWall.getend1point(), len);
                    PointH s = m_CurWall.getstart1point();
                    if (nextpn.X == s.X && s.Y == nextpn.Y)
                    {
                        return;
                    }
                }
                // In a normal chain the end is only moved; the wall is not committed here.
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                {
                

                    VALLELIA_CreateWallMove (nextpn ,10f, false);
                    YYF_CalDrawWall();
                }
                else if (m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_Next )  // 独立墙体 第一点已经确定，第二点正在创建
                {
                    // A free-standing wall takes its end from the typed length.
                    m_CurWall.setendPoint(nextpn);
                    // The free-standing wall is rebuilt from its centre line, added and its
                    // creation finished in the same step.
                    m_CurWall.Fill_Center_Wall();
                    addWall(m_CurWall);
                    m_CurWall.New_SetShowDim(false, false);
                    YYFFinishCreate_AloneWall();
                } 
                // The angle input is hidden and the scene redrawn whenever a wall is current and
                // the point differs from the start, even in other creation states.
                m_scene.New_SetAngle(false);

                redraw();
            }

        }


        /// <summary>
        /// Shift opens length entry for the current wall; Escape abandons it; Return does nothing.
        /// </summary>
        public override void OnkeyDown(object  sender , KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ShiftKey)
            {
                // Only general and free-standing walls get the text box.
                if (m_CurWall != null &&( m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL || m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL))
                {
                    // The wall is given this operator so text typed in its box can call back into
                    // it; N_TextBoxIsUp is set to 2.
                    m_CurWall.VALLELIAMouseClickWallOperate = this;
                    m_CurWall.N_TextBoxIsUp = 2;
                    m_CurWall.New_SetShowDim(true, true);
                    redraw();
                    // The box is focused with its text selected, so the first keystroke replaces
                    // the shown length.
                    m_CurWall.m_textline.showtxt.Focus();
                    m_CurWall.m_textline.showtxt.SelectAll();
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                m_scene.XLine = 0;		// 关闭所有辅助咬合线 
                m_scene.YLine = 0;
                m_scene.YF_AddFirstPoint = null;  // 墙重新计算

                // Escape is ignored unless creation is at its FIRST or NEXT stage. Unlike
                // cancel_click, it leaves the scene's N_IsDrawWall flag as it is.
                if (m_CreateState != WALL_CREATE_STATE.WALL_CREATE_NEXT && m_CreateState != WALL_CREATE_STATE.WALL_CREATE_FIRST)
                {
                    return;
                }

                
                // In NEXT the walls meeting the current wall's start point are recomputed, as in
                // cancel_click.
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                {
                    PointH pt = m_CurWall.getStartpoint();
                    PointWallreCal(pt);
                }
                if (m_CurWall != null)
                {
                    if (m_CurWall.m_textline != null)
                    {
                        m_CurWall.m_textline.showtxt.Visible = false;
                        m_CurWall.m_textline.m_IsAddTxtLine  = false;
                    }
                    m_CurWall = null;
                }
                m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                FinishCreate();
                

                redraw();
            }
            else if (e.KeyCode == Keys.Return)
            {

               
            }
        }
        public override void OnkeyDown(int e)
        {
        }
        public override void OnDragEnter(object sender, DragEventArgs e)
        {
       
        }
        /// <summary>
        /// Runs a tool command named by a string; unknown names do nothing.
        /// </summary>
        public override void ActCommand(string strcommand)
        {
            if (strcommand == "createroom")
            {
                // Builds a preset room as temporary walls from the lengths on the scene's room
                // form. Scene lengths are converted with FacttoScreen after rounding to int.
                List<PointH> newpoint = new List<PointH>();
                List<Wall> tempwall = new List<Wall>();
                m_scene.ResetTempObject();
                // A rectangle uses LenB along x and LenA along y, starting at the origin and going
                // round through four corners.
                if (m_scene.New_CreateRoom.RoomTP == "矩形房间")
                {

                    PointH newd1 = new PointH(0, 0);
                    PointH newd2 = new PointH(m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenB)), 0);
                    PointH newd3 = new PointH(m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenB)), m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenA)));
                    PointH newd4 = new PointH(0, m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenA)));
                    newpoint.Add(newd1);
                    newpoint.Add(newd2);
                    newpoint.Add(newd3);
                    newpoint.Add(newd4);
                }
                else if (m_scene.New_CreateRoom.RoomTP == "L形房间")
                {
                    // The L shape has six corners: LenC is the long x edge, LenB and LenD mark the
                    // notch, and LenA is the full y extent.
                    PointH newd1 = new PointH(0, 0);
                    PointH newd2 = new PointH(m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenC)), 0);
                    PointH newd3 = new PointH(m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenC)), m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenB)));
                    PointH newd4 = new PointH(m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenD)), m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenB)));
                    PointH newd5 = new PointH(m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenD)), m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenA)));
                    PointH newd6 = new PointH(0, m_scene.FacttoScreen (Convert.ToInt32(m_scene.New_CreateRoom.LenA)));
                    newpoint.Add(newd1);
                    newpoint.Add(newd2);
                    newpoint.Add(newd3);
                    newpoint.Add(newd4);
                    newpoint.Add(newd5);
                    newpoint.Add(newd6);
                }
                // Repeating the first corner closes the outline, so n corners give n walls.
                newpoint.Add(newpoint[0]);
                // Each wall joins one corner to the next and is filled about its centre line
                // before it is shown as a temporary object.
                for (int i = 0; i < newpoint.Count - 1; i++)
                {
                    Wall wd = NewWall();
                    wd.setstartPoint(newpoint[i]);
                    wd.setendPoint(newpoint[i + 1]);
                    wd.Fill_Center_Wall();
                    tempwall.Add(wd);
                    m_scene.AddTempObject(wd);
                }
                // Each wall is linked to the one before it. For the last index, tempwall[i + 1] is
                // out of range; the catch then links the first wall to the last and closes the
                // ring.
                for (int i = 0; i < tempwall.Count; i++)
                {
                    try
                    {
                        tempwall[i + 1].LinkWall(tempwall[i]);
                    }
                    catch
                    {
                        tempwall[0].LinkWall(tempwall[tempwall.Count - 1]);
                    }
                }
                // The temporary walls stay in m_curwallarray and the state becomes
                // Wall_Create_Room.
                m_curwallarray = tempwall;
                m_CreateRoom = true;
                m_CreateState = WALL_CREATE_STATE.Wall_Create_Room;
            }
            else if (strcommand == "createOutWall")   // 开始创建外墙
            {
                m_scene.N_MouseCursorType = Cursors.Hand;
                // The FINISH set here is overwritten by DrawInit below, so creation ends up at its
                // FIRST stage with an outer-wall style.
                m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;    // 墙 已经创建完成
               m_wallstyle = "外墙";         // 创建的是外墙
                m_CreateRoom = false;
                m_scene.cancelSelect();

                m_Createwall_Type = m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER;

                redraw();
                DrawInit();
            }
            else if (strcommand == "createInWall")   // 开始创建内墙
            {
                // Inner-wall creation also turns on the scene's wall-drawing flag, which
                // cancel_click turns off again.
                m_scene.N_Paramets.N_IsDrawWall = true;

                m_wallstyle = "内墙";
                m_CreateRoom = false;
                m_scene.cancelSelect();


                redraw();
                DrawInit();
            }
            else if (strcommand == "inwall")
            {


                // Style switches only count during an active creation; in FINISH or MOVE they are
                // ignored. A wall already in progress is retyped too.
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FINISH || m_CreateState == WALL_CREATE_STATE.WALL_CREATE_MOVE)
                {
                }
                else
                {
                    if (m_CurWall == null)
                    {
                        m_wallstyle = "内墙";
                    }
                    else
                    {
                        m_wallstyle = "内墙";
                        m_CurWall.SetWallType("内墙");   //替换掉当前墙的属性
                    }
                }
            }
            else if (strcommand == "outwall")
            {
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FINISH || m_CreateState == WALL_CREATE_STATE.WALL_CREATE_MOVE)
                {
                }
                else
                {
                    if (m_CurWall == null)
                    {
                       
                        {
                            m_wallstyle = "外墙";
                        }
                    }
                    else
                    {
                        {
                            m_wallstyle = "外墙";
                            m_CurWall.SetWallType("外墙");   //替换掉当前墙的属性
                        }
                    }
                }
            }
            else if (strcommand == "recal")
            {
                ReCalAll();
            }
            else if (strcommand == "fromcreatewall")
            {
                // The create-wall form is made once and then shown again on later calls.
                if (m_fromCreateWall == null)
                {
                    m_fromCreateWall = new FormCreateWall(this);

                }
                m_fromCreateWall.Show();
            }
            else if (strcommand == "resetoption")
            {
                // Clears the first point and the stored wall list, then ends creation through
                // FinishCreate.
                m_scene.YF_AddFirstPoint = null;

                m_arraylist.Clear();
                m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                FinishCreate();
                
            }
            else if (strcommand == "ReadOldFile")
            {
                List<OldWallDT> listWall = m_scene.VALLELIA_OldObjData.Walls;
                // Old-format walls are read only when there is at least one.
                if (listWall.Count > 0)
                {
                    New_ReadOldFile(listWall);
                }

            }
            else if (strcommand == "createGuWall")
            {
                m_CreateRoom = false;
                m_scene.cancelSelect();
                // Free-standing wall creation starts through DrawInit_AloneWall instead of
                // DrawInit.
                DrawInit_AloneWall();
            }
            else if (strcommand == "CreateWallByAngle")
            {
                string strWallAngel = m_scene.New_ShowAng_TxtBox.Text;
                int IntWallAngel = 0;
                // Only a whole number other than zero is applied; any other text leaves the wall
                // as it is.
                if (int.TryParse(strWallAngel, out IntWallAngel) && IntWallAngel != 0)
                {
                    N_TextAddWall_ByAng(IntWallAngel);
                }
            }
        }
        /// <summary>
        /// Does nothing when the operator has no scene.
        /// </summary>
        public void redraw()
        {
            if (m_scene != null)
            {

                m_scene.draw();

            }

        }
        public override void OnBeginOp()
        {
            // Uses the menu built in InitUI, so InitUI has to have run first.
            m_scene.m_drawpanel.ContextMenuStrip = m_CtrcontextMenuwall;
        }
        public override void OnFinshOp()
        {
            m_CurWall = null;   // 离开墙工具时不再持有墙
        }
        /// <summary>
        /// Tests two walls that meet at crossPt. It returns true only if no far-end point of either
        /// wall lies inside the other's outline, and their far points differ.
        /// </summary>
        public bool WallOverlappingWall(Wall w1, Wall w2, PointH crossPt)  //这个两个墙有无粘连
        {
            // Each outline is a six-point closed shape: end1, end, end2, start2, start, start1.
            // Region.IsVisible tests whether a point lies inside it.
            GraphicsPath mypath = new GraphicsPath();

            PointF[] rect = new PointF[ 6 ];
            rect[0] = w1.getend1point();//0和3直接相连
            rect[1] = w1.getEndpoint();//1和2直接相连
            rect[2] = w1.getend2point();
            rect[3] = w1.getstart2point();
            rect[4] = w1.getStartpoint();//4和5直接相连
            rect[5] = w1.getstart1point();


            mypath.AddLines(new PointF[] { rect[0], rect[1], rect[2], rect[3], rect[4], rect[5] }); 
            Region r1 = new Region(mypath);
            bool vaild1 = true;
            // The end of w2 away from crossPt is tested: if w2 starts at crossPt its end points
            // are tested, otherwise its start points.
            if (w2.getStartpoint() == crossPt)//与w1的起点相连
            {
                vaild1 = !r1.IsVisible(w2.getEndpoint()) && !r1.IsVisible(w2.getend2point()) && !r1.IsVisible(w2.getend1point());
            }
            else
            {
                vaild1 = !r1.IsVisible(w2.getStartpoint()) && !r1.IsVisible(w2.getstart1point()) && !r1.IsVisible(w2.getstart2point());
            }

            GraphicsPath mypath1 = new GraphicsPath();


            PointF[] rect1 = new PointF[6];
            rect1[0] = w2.getend1point();//0和3直接相连
            rect1[1] = w2.getEndpoint();//1和2直接相连
            rect1[2] = w2.getend2point();
            rect1[3] = w2.getstart2point();
            rect1[4] = w2.getStartpoint();//4和5直接相连
            rect1[5] = w2.getstart1point();
            mypath1.AddLines(new PointF[] { rect1[0], rect1[1], rect1[2], rect1[3], rect1[4], rect1[5] }); 
            Region r2 = new Region(mypath1);
            bool vaild2 = true;
            // The same choice is made for w1 against w2's outline.
            if (w1.getStartpoint() == crossPt)//与w1的起点相连
            {
                vaild2 = !r2.IsVisible(w1.getEndpoint()) && !r2.IsVisible(w1.getend2point()) && !r2.IsVisible(w1.getend1point());
            }
            else
            {
                vaild2 = !r2.IsVisible(w1.getStartpoint()) && !r2.IsVisible(w1.getstart2point()) && !r2.IsVisible(w1.getstart1point());
            }
            // Both regions and paths are disposed once the containment tests are done.
            r1.Dispose();
            mypath.Dispose();
            r2.Dispose();
            mypath1.Dispose();
            bool vaild3 = true;
            // Two walls whose points from GetOtherPoint for crossPt coincide fail the test.
            double t = CalTool.GetLineLength(w1.GetOtherPoint(crossPt, true), w2.GetOtherPoint(crossPt, true));//检测两点是否重合
            if (t == 0)
            {
                vaild3 = false;
            }
            if (vaild1 && vaild2 && vaild3)
            {
                return true;
            }
            else 
            {
                return false;
            }
         
        }

        /// <summary>
        /// Tests cur against each wall in turn, always with cur's start as the meeting point, and
        /// stops at the first failure. An empty list gives true.
        /// </summary>
        public bool WallOverlappingWalls(Wall cur, List<Wall> walls)
        {
            bool vaild = true;
            foreach (Wall w in walls)
            {
                vaild = WallOverlappingWall(cur, w, cur.getStartpoint());
                if (!vaild)
                {
                    break;
                }
            }
            return vaild;
        }


        /// <summary>
        /// Resets the chain state for a new batch: rooms, the stored wall list, current and
        /// previous walls and their lists, and both flags. It then enters the FIRST stage,
        /// expecting a first click. The createOutWall and createInWall commands rely on it to set
        /// that state.
        /// </summary>
        public void DrawInit()            // 初始化数据，在每次批量创建墙体的时候调用
        {

            m_scene.YF_AddFirstPoint = null ;
            m_scene.XLine = 0;		// 关闭所有辅助咬合线
            m_scene.YLine = 0;
            m_selectrooms.Clear();
            m_curRoom = null;
            m_arraylist.Clear();
            m_close = 0;
            m_CurWall = null;
            m_curwallarray.Clear();
            m_lastwall = null;
            m_lastwallarray.Clear();
            m_LastwallFlag = 0;

     
            m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FIRST; // 第一个点 
            m_Last_ClickState = WALL_Click_STATE.SelectFirst;
        }
       
       

    }
}
