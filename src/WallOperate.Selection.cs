/*
 * Handles mouse-driven wall editing on the current house of m_scene: dragging one wall or one of
 * its ends, previewing a wall while it is drawn, splitting and deleting walls, and turning clicks
 * on existing walls into new walls and rooms. Drawing takes two clicks. m_CreateState goes from
 * WALL_CREATE_FIRST to WALL_CREATE_NEXT on the first click and back after the second.
 * MouseClickState, m_lastwall, m_lastwallarray and m_selectrooms carry what the first click hit
 * over to the second. Walls met part-way are cut with newbreakwall/breakWall, and joints are
 * rebuilt through reCalcrossWall or calShareWall. Each finished wall goes to roomcheck, then the
 * scene is redrawn.
 */
#region using
using ScenseBase;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
#endregion

namespace ElteRel
{
    public partial class WallOperate: BaseOperate
    {
        #region  新建墙的相关方法

        /// <summary>
        /// Moves whichever end of curwall sits at OldPT to NewPT, but only when the wall would stay
        /// at least 300 long. For example, with the end at (0,0) and NewPT at (200,0) the length is
        /// 200, so the start stays where it was. The dimension refresh and redraw below still run.
        /// </summary>
        private void New_MoveWallPoint_AloneWall(PointH OldPT, PointH NewPT, Wall curwall)//实时刷新
        {
            // No movement means nothing to refit or redraw.
            if (OldPT == NewPT) return;
            double length;
            if (curwall.getStartpoint() == OldPT)
            {
                length = CalTool.GetLineLength(NewPT, curwall.getEndpoint());
                // The other end stays fixed, so the length is measured from NewPT to that end;
                // shorter drags are ignored rather than clamped.
                if (length >= 300)
                {
                    curwall.setstartPoint(NewPT);
                    curwall.VALLELIA_MoveObject(curwall.getEndpoint(), OldPT, NewPT);
                    // The drawing points are rebuilt only after the centre line has taken its new
                    // end.
                    curwall.Fill_Center_Wall();
                }
            }
            // Checked on its own rather than as an else, so a wall whose two ends both equal OldPT
            // is tested again against its end after the start has moved.
            if (curwall.getEndpoint() == OldPT)
            {
                length = CalTool.GetLineLength(NewPT, curwall.getStartpoint());
                if (length >= 300)
                {
                    curwall.setendPoint(NewPT);
                    curwall.VALLELIA_MoveObject(curwall.getStartpoint(), OldPT, NewPT);
                    curwall.Fill_Center_Wall();
                }
            }
            /// <summary>设置标注。</summary>
            Set_AloneWall_Dim(false, curwall);
            // Reached even when both length checks failed, so a rejected drag still redraws.
            redraw();
        }

        /// <summary>
        /// Shifts the whole of m_CurWall by the mouse offset from VALLELIA_Mouse_downPoint to cur.
        /// For example, press (100,100) and cur (130,90) give an offset of (30,-10), so a wall
        /// (0,0)-(500,0) becomes (30,-10)-(530,-10).
        /// </summary>
        private void YYF_NewWallMove_AloneWall(PointH VALLELIA_Mouse_downPoint, PointH cur,Wall m_CurWall)
        {
            /// <summary>清楚自动吸附捕获点。</summary>
            m_scene.YYF_AddShowGrandPoints(null);
            // The offset is measured from the press point each time, so the caller must keep
            // VALLELIA_Mouse_downPoint in step with the last cur, or the offset would build up.
            float XLen = (cur.X - VALLELIA_Mouse_downPoint.X);
            float YLen = (cur.Y - VALLELIA_Mouse_downPoint.Y);



            // Both ends are read before either is set, so each takes exactly the same offset.
            PointH start = m_CurWall.getStartpoint();
            PointH end = m_CurWall.getEndpoint();
            m_CurWall.setstartPoint(new PointH(start.X + XLen, start.Y + YLen));
            m_CurWall.setendPoint(new PointH(end.X + XLen, end.Y + YLen));
            // The drawing points are refilled from the shifted centre line before the objects on
            // the wall are moved by the same press-to-current step.
            m_CurWall.Fill_Center_Wall();
            m_CurWall.VALLELIA_MoveObject(VALLELIA_Mouse_downPoint, cur);
            /// <summary>设置标注。</summary>
            Set_AloneWall_Dim(false, m_CurWall);
        }


        private void VALLELIA_MovePoint(PointH StartPT, PointH NewPT, PointH OptionPT,Wall m_CurWall)
        {
            
        }
        #endregion

        #region 新增墙捕获点计算方法

        /// <summary>
        /// 根据捕获范围，获取中点捕捉点
        /// </summary>
        public void VALLELIA_CreateWallMove(PointH cur, float catchLen = 200, bool showDim = true)
        {
         
            // Live preview for the wall being drawn: the cursor is snapped within catchLen (200 by
            // default), and the free end of m_CurWall follows it. Centre mode moves the
            // centre-line end; inside mode moves the end1 face point. Any other m_WallDrawType
            // leaves the preview untouched.
            PointH pt;
            if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
            {
                pt = YYF_CenterCatchPoint(cur, catchLen);
                // The same snapped point as last time means the preview already shows it, so the
                // refit and redraw are skipped.
                if (m_scene.YF_AddFirstPoint == pt)
                    return;
                //显示标线
                m_scene.YF_AddFirstPoint = pt;
                //自动生成墙角度捕捉
                if (m_lastwall != null)
                {
                    // With a previous wall, the angle shown is formed by the current start, the
                    // previous wall's start and the snapped point.
                    m_scene.New_SetAngle(true, m_CurWall.getStartpoint(), m_lastwall.getStartpoint(), pt);
                }
                // The end comes from YF_AddFirstPoint, which was just set to pt, so later clicks
                // read the same snapped point.
                m_CurWall.setendPoint(m_scene.YF_AddFirstPoint);
                m_CurWall.Fill_Center_Wall();
                m_CurWall.New_CalWallDim(showDim);
                m_CurWall.New_SetShowDim(showDim, false);
                // Focus goes back to the drawing panel so that keyboard and mouse input keep
                // reaching it after the preview update.
                m_scene.m_drawpanel.Focus();
                m_scene.New_ShowAng_IsShowTxt = false;
                redraw();
            }
            else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
            {
                // Inside mode snaps against wall faces instead of centre lines, and uses the
                // start1 points for the angle hint.
                pt = YYF_InCatchPoint(cur, catchLen);
                if (m_scene.YF_AddFirstPoint == pt)
                    return;
                //显示标线
                m_scene.YF_AddFirstPoint = pt;
                //自动生成墙角度捕捉
                if (m_lastwall != null)
                {
                    m_scene.New_SetAngle(true, m_CurWall.getstart1point(), m_lastwall.getstart1point(), pt);
                }
                // Only the face end is set; Fill_In_Wall derives the rest of the wall from that
                // face.
                m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
                m_CurWall.Fill_In_Wall();
                m_CurWall.New_CalWallDim(showDim);
                m_CurWall.New_SetShowDim(showDim, false);
                m_scene.m_drawpanel.Focus();
                m_scene.New_ShowAng_IsShowTxt = false;
                redraw();
            }
        }
        #endregion

        #region 菜单操作

        /// <summary>
        /// 删除墙
        /// </summary>
        private void m_ShowOption_OnDeleteWall(object sender, EventArgs e)
        {
            // Returns quietly when nothing is selected; otherwise the user confirms once for the
            // whole selection.
            List<DrawObject> selects = m_scene.GetCurHouseSelectObject();
            if (selects.Count == 0) 
                return;

            if (MessageBox.Show("确定删除墙?", "提示",MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                foreach (DrawObject item in selects)
	            {
                    // Every selected object is cast to Wall, so a non-wall selection would throw
                    // here.
                    Wall w = (Wall)item;
                    delwall(w);
                    /// <summary>墙体删除后重算标注。</summary>
                    PointH p = new PointH(w.getStartpoint().X, w.getStartpoint().Y);
                    // Both ends are copied before delObject, so the neighbours at each former end
                    // can still be found and refitted once the wall is gone.
                    PointH r = new PointH(w.getEndpoint().X, w.getEndpoint().Y);
                    m_scene.getcurhouse().delObject(item);
                    // Run after removal, so PointWallreCal sees only the walls that remain at each
                    // end, for example leaving a lone wall with a free end.
                    PointWallreCal(p);
                    PointWallreCal(r);
	            }
                if (m_scene.getcurhouse().getTextLineList().Count != 0)
                {
                }
                // Redraw happens only when the user confirmed.
                redraw();
            }
        }
        #endregion

        #region 墙锁 \ 拆分墙 \ 删除墙
        /// <summary>
        /// function:锁定\解锁墙
        /// </summary>
        private void m_ShowOption_OnLockWall(object sender, EventArgs e)
        {
            AddLock(true);
        }




        /// <summary>
        /// function:拆墙 智能增加2墙
        /// </summary>
        private void m_ShowOption_OnSplitWall(object sender, EventArgs e)
        {
            // Splits the current wall at its midpoint, and the new second half joins the scene.
            // m_CurWall is cleared afterwards, so a second split needs a fresh selection.
            if (m_CurWall != null)
            {
                // For example, a wall (0,0)-(1000,400) is split at (500,200).
                PointH pt = new PointH((m_CurWall.getStartpoint().X + m_CurWall.getEndpoint().X) / 2, (m_CurWall.getStartpoint().Y + m_CurWall.getEndpoint().Y) / 2);
                Wall newwall = this.newbreakwall(m_CurWall, pt);
                this.addWall(newwall);
                m_CurWall = null;
            }
            redraw();
        }

        #endregion

        #region 打断墙
        /// <summary>
        /// function : 创建房间 使用新点打断墙 
        /// </summary>
        public Wall newbreakwall(Wall w, PointH pt)
        {
            // Always passes true to the three-argument overload.
            return newbreakwall(w, pt, true);
        }

        /// <summary>
        /// Finishes a room from the walls drawn in m_curwallarray. New and existing walls are cut
        /// wherever an end of one lies on the other. New walls that duplicate house walls are
        /// replaced by the house walls. The rest are added, the joints at every recorded point are
        /// rebuilt, and the whole set becomes a new Room.
        /// </summary>
        public void newmousedownroom(PointH cur)
        {
            List<PointH> breakarray = new List<PointH>();

            // Taken once, before any splitting; pieces cut later are appended to this list by
            // hand.
            List<Wall> curHouseWallArray = m_scene.getcurhouse().getWallList(true);
            List<PointH> houseAllPointArray = new List<PointH>();
            Wall curw;
            // Collects each distinct wall end of the house once; Contains keeps a corner shared by
            // several walls from being listed twice.
            foreach (Wall bw1 in curHouseWallArray)
            {
                curw = bw1;
                if (!houseAllPointArray.Contains(curw.getStartpoint()))
                {
                    houseAllPointArray.Add(curw.getStartpoint());
                }

                if (!houseAllPointArray.Contains(curw.getEndpoint()))
                {
                    houseAllPointArray.Add(curw.getEndpoint());
                }
            }
            // Distinct ends of the walls being drawn, gathered the same way.
            List<PointH> curWallAllPts = new List<PointH>();
            {
                foreach (Wall bw2 in m_curwallarray)
                {
                    curw = bw2;
                    if (!curWallAllPts.Contains(curw.getStartpoint()))
                    {
                        curWallAllPts.Add(curw.getStartpoint());
                    }
                    if (!curWallAllPts.Contains(curw.getEndpoint()))
                    {
                        curWallAllPts.Add(curw.getEndpoint());
                    }
                }

                // First pass: existing house points that fall inside a new wall split that new
                // wall.
                foreach (PointH pt in houseAllPointArray)
                {
                    foreach (Wall bw in m_curwallarray)
                    {
                        curw = bw;
                        // A point counts as lying on a wall when it is neither of the wall's ends
                        // and the angle between start→pt and pt→end is exactly 0.0, for example pt
                        // (300,0) on a wall (0,0)-(1000,0).
                        if (pt != curw.getStartpoint() && pt != curw.getEndpoint() && CalTool.Get2LineAngle(curw.getStartpoint(), pt, pt, curw.getEndpoint()) == 0.0)
                        {
                            curWallAllPts.Add(pt);
                            if (!breakarray.Contains(pt))
                            {
                                breakarray.Add(pt);
                            }
                            // The piece cut off joins m_curwallarray; breaking right after the Add
                            // stops the loop before its enumerator would move on over the changed
                            // list.
                            Wall newwall = newbreakwall(curw, pt);
                            m_curwallarray.Add(newwall);
                            // A point splits at most one new wall per pass.
                            break;
                        }
                        else
                        {
                            if (pt == curw.getStartpoint() || pt == curw.getEndpoint())
                            {
                                if (!breakarray.Contains(pt))
                                {
                                    breakarray.Add(pt);
                                }
                            }
                        }
                    }
                }

                // Second pass: ends of new walls, including points added in the first pass, split
                // existing house walls; the cut pieces also go into the scene through addWall.
                foreach (PointH pt1 in curWallAllPts)
                {
                    foreach (Wall bw1 in curHouseWallArray)
                    {
                        curw = bw1;
                        // Uses the same on-wall test as the first pass, now against house walls.
                        if (pt1 != curw.getStartpoint() && pt1 != curw.getEndpoint() && CalTool.Get2LineAngle(curw.getStartpoint(), pt1, pt1, curw.getEndpoint()) == 0.0)
                        {
                            houseAllPointArray.Add(pt1);
                            if (!breakarray.Contains(pt1))
                            {
                                breakarray.Add(pt1);
                            }
                            Wall newwall = newbreakwall(curw, pt1);
                            curHouseWallArray.Add(newwall);
                            addWall(newwall);
                            break;
                        }
                        else
                        {
                            if (pt1 == curw.getStartpoint() || pt1 == curw.getEndpoint())
                            {
                                if (!breakarray.Contains(pt1))
                                {
                                    breakarray.Add(pt1);
                                }
                            }
                        }
                    }
                }
            }
            {
                // bw1 collects house walls that a new wall duplicates; a match counts whether the
                // ends agree in the same or the reverse order.
                List<Wall> bw1 = new List<Wall>();
                foreach (Wall temh in curHouseWallArray)
                {
                    foreach (Wall temh1 in m_curwallarray)
                    {
                        if ((temh.getStartpoint() == temh1.getStartpoint() && temh.getEndpoint() == temh1.getEndpoint())
                            || (temh.getEndpoint() == temh1.getStartpoint() && temh.getStartpoint() == temh1.getEndpoint()))
                        {
                            // The duplicate new wall is dropped, and the break stops the loop at
                            // once after removing from the list it is walking.
                            m_curwallarray.Remove(temh1);
                            bw1.Add(temh);
                            break;
                        }
                    }
                }
                // Only new walls with no existing copy are added to the scene.
                foreach (Wall bw2 in m_curwallarray)
                {
                    curw = bw2;
                    addWall(curw);
                }
                // Joints are rebuilt at every recorded corner or split point, after all walls are
                // in the scene.
                foreach (PointH pt in breakarray)
                {
                    reCalcrossWall(pt);
                }
                // The matched house walls go back into m_curwallarray after the scene additions,
                // so the room gets them without adding them to the scene twice.
                foreach (Wall bw2 in bw1)
                {
                    curw = bw2;
                    m_curwallarray.Add(curw);
                }
            }
            // The room is built from the final wall set and registered with the house before the
            // create state is marked finished.
            m_createroom = new Room(m_scene, "房间");
            m_createroom.SetWalls(m_curwallarray, null);
            m_scene.getcurhouse().AddRoom(m_createroom);
            redraw();
            m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
            FinishCreate();
        }

        /// <summary>
        /// Rebuilds the joint at pt from every house wall with an end exactly there. A free end
        /// (one wall) or no walls leaves everything unchanged.
        /// </summary>
        public void reCalcrossWall(PointH pt)
        {
            List<Wall> curHouseWallArray = m_scene.getcurhouse().getWallList(true);
            List<Wall> sharedWalls = new List<Wall>();
            foreach (Wall wall in curHouseWallArray)
            {
                if (wall.getStartpoint() == pt || wall.getEndpoint() == pt)
                {
                    sharedWalls.Add(wall);
                }
            }
            // Fewer than two walls means there is no shared corner to compute.
            if (sharedWalls.Count < 2)
                return;
            calShareWall(pt, sharedWalls);
        }

        /// <summary>
        /// Splits w at pt into w (start to pt) and a returned clone (pt to end). For example,
        /// (0,0)-(1000,0) cut at (400,0) gives (0,0)-(400,0) and (400,0)-(1000,0). The face cut
        /// points are pt projected onto each face line.
        /// </summary>
        public Wall breakWall(Wall w, PointH pt)
        {
            PointH tempPoint;
            // Each face is cut where pt projects onto that face's line, so both faces end square
            // to the cut.
            PointH closestPtTo1 = CalTool.GetClosePt(w.getstart1point(), w.getend1point(), pt, false);
            PointH closestPtTo2 = CalTool.GetClosePt(w.getstart2point(), w.getend2point(), pt, false);
            tempPoint = new PointH(pt.X, pt.Y);
            // The clone is taken before w is changed, so it keeps the original end and faces.
            Wall newwall = (Wall)w.clone();//分开两面墙
            w.setend1point(closestPtTo1.Clone());
            w.setend2point(closestPtTo2.Clone());
            // w's new end and the clone's new start are given the same PointH object, while the
            // face points are given separate clones.
            w.setendPoint(tempPoint);
       
            // The cut end and cut start take false, the same flags PointWallreCal sets to true at
            // a free end.
            w.setRightSide(false);

            newwall.setstart1point(closestPtTo1.Clone());
            newwall.setstart2point(closestPtTo2.Clone());
            newwall.setstartPoint(tempPoint);
            newwall.setLeftSide(false);
            // The first and last points of both pieces are refreshed only after all their ends are
            // final.
            w.setlastpoint();
            w.setfirstpoint();
            newwall.setlastpoint();
            newwall.setfirstpoint();
            w.separateobjs(newwall);
            return newwall;
        }
        #endregion

		#region 左键单击实体时被选中的情况
        /// <summary>
        /// 根据墙捕捉到的鼠标点创建墙--鼠标左击时创建墙的方法
        /// </summary>
        /// <param name="hit"></param>
        public void selectPoint(Hitinfo hit)
        {
            // A single hit means the click landed on the end of one wall; a chain through m_next
            // means several walls meet at the clicked point.
            if (hit.m_next == null)
            {
                m_LastwallFlag = 0;
                // First click: the new wall starts from the clicked wall's end.
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FIRST)
                {
                    Wall w = (Wall)hit.m_hitobject;
                    // Flips w so that its end, not its start, is at the clicked point, and the new
                    // wall continues from there.
                    if (w.getEndpoint() != hit.m_hitpoint)
                    {
                        startToend(w);
                    }
                    // w's end now joins the new wall, so its end flag is cleared.
                    w.setRightSide(false);
                    m_lastwall = w;
                    Wall newwall = NewWall();
                    // Centre mode starts from w's end point; inside mode starts from the snapped
                    // face point and records w as the wall to join to, with MouseClickState set to
                    // 5.
                    if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                    {
                        newwall.setstartPoint(w.getEndpoint());
                        newwall.setendPoint(w.getEndpoint());
                       
                        m_CurWall = newwall;
                        
                    }
                    else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
                    {
                        m_lastwallarray.Clear();
                        m_lastwallarray.Add(w);
                        newwall.setstart1point(m_scene.YF_AddFirstPoint);
                        newwall.setend1point(m_scene.YF_AddFirstPoint);
                       
                        m_CurWall = newwall;
                        MouseClickState = 5;
                    }
                    // The wall being drawn is shown as the scene's only temporary object while the
                    // mouse moves.
                    m_scene.ResetTempObject();
                    m_scene.AddTempObject(m_CurWall);
                    newwall.setLeftSide(false);
                    newwall.setRightSide(true);
                    // The next left click finishes this wall through the WALL_CREATE_NEXT branch.
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;
                }
                else if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                {
                    Wall w = (Wall)hit.m_hitobject;
                    // Opposite of the first click: w is flipped when its end was clicked, so that
                    // w's start meets the end of the drawn wall.
                    if (w.getEndpoint() == hit.m_hitpoint)
                    {
                        startToend(w);
                    }
                    if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                    {
                        // Centre mode ends the wall exactly at the clicked end point.
                        m_CurWall.setendPoint(hit.m_hitpoint);
                        m_CurWall.setRightSide(false);
                        m_CurWall.Fill_Center_Wall();
                    }
                    else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
                    {
                        // Inside mode ends at the snapped face point and links the new wall both
                        // to the previous wall and to the clicked wall.
                        m_lastwallarray.Clear();
                        m_lastwallarray.Add(w);
                        m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
                        m_CurWall.setRightSide(false);
                        m_CurWall.Fill_In_Wall();
                        m_CurWall.connectWall(m_lastwall, true);
                        w.connectWall(m_CurWall, true);
                    } ///添加墙，同时与前后几面墙形成一个新房间。
                    // The wall is added before the joints are rebuilt, so reCalcrossWall finds it
                    // among the house walls at both of its ends.
                    addWall(m_CurWall);
                    reCalcrossWall(hit.m_hitpoint);
                    reCalcrossWall(m_CurWall.getStartpoint());
                    Add_arraylist(m_CurWall);
                    // Room detection runs on m_arraylist after the new wall has been added to it.
                    roomcheck(m_arraylist);
                    redraw();
                    /// 创建下一个墙
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FIRST;
                    // The state goes back to FIRST, so the next click starts another wall.
                    YYFFinishCreate();
                }
            }
            else
            {
                // First click where several walls meet: all of them are recorded, and the rooms
                // they belong to are gathered.
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FIRST)
                {
                    m_LastwallFlag = 1;                                                        /// 已经对新创建的墙的标识
                    m_lastwallarray.Clear();                                                    /// 清除当前创建的墙容器
                    Wall w = (Wall)hit.m_hitobject;
                    Room curselectroom = new Room(m_scene, "房间temp");                         /// 基于当前选中場的房间实例化
                    m_selectrooms = curselectroom.getRoomsByWall(w);                             /// 包含该墙的房间
                    // The click point is read before the loop below, because that loop walks hit
                    // along to null.
                    PointH curClickPoint = hit.m_hitpoint;                              /// 单击选中位置

                    ///检验选中的墙是否属于某个房间
                    while (hit != null)
                    {
                        // Every wall in the chain adds its rooms to m_selectrooms (each room once)
                        // and is itself added to m_lastwallarray.
                        Wall tempw = (Wall)hit.m_hitobject;
                        List<Room> tem = curselectroom.getRoomsByWall(tempw);
                        foreach (Room temp in tem)
                        {
                            if (!m_selectrooms.Contains(temp))
                            {
                                m_selectrooms.Add(temp);
                            }
                        }
                        m_lastwallarray.Add(tempw);
                        hit = hit.m_next;
                    }

                    // The temporary room above is used only for room lookups; the new wall starts
                    // as the scene's only temporary object.
                    m_CurWall = NewWall();                                              /// 实例化墙
                    m_scene.ResetTempObject();
                    m_scene.AddTempObject(m_CurWall);
                    if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)              /// 如果是绘制模式是中线
                    {
                        m_CurWall.setstartPoint(curClickPoint);
                        m_CurWall.setendPoint(curClickPoint);
                        // MouseClickState 4 is the value the centre-mode NEXT branch of selectBody
                        // handles.
                        MouseClickState = 4; /// 监听鼠标位置，进行一边黏连
                    }
                    else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)        /// 如果是绘制模式内墙皮
                    {
                        if (w.getStartpoint() == curClickPoint)
                        {
                            m_CurWall.setstart1point(m_scene.YF_AddFirstPoint);
                            m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
                        }
                        else
                        {
                            m_CurWall.setstart1point(m_scene.YF_AddFirstPoint);
                            m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
                        }
                        // Inside mode uses 5, which the NEXT branches read as "start from the
                        // crossing of the recorded walls".
                        MouseClickState = 5;/// 监听鼠标位置，进行一边黏连
                    }

                    // The first and last points of each recorded wall are refreshed before drawing
                    // goes on.
                    foreach (Wall wall in m_lastwallarray)
                    {
                        wall.setfirstpoint();
                        wall.setlastpoint();
                    }
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;
                }
                else if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                {
                    // Second click on a point where several walls meet; the start of the drawn
                    // wall is fixed first, according to MouseClickState.
                    if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
                    {
                        if (MouseClickState == 3)                                             /// 鼠标双击了现存产生墙 然后再次墙靠近现存墙时，就将两面墙封口
                        {                                                                     /// state=3
                            if (m_lastwall != null)
                                m_CurWall.connectWall(m_lastwall, true);
                        }
                        if (MouseClickState == 5)        /// 如果添加墙前强制选中由末端点进行绘制，则不进行角度计算，但是需要进行预期绘制墙与现存墙的连接
                        {
                            // Needs at least two recorded walls, so that a crossing can be found.
                            if (m_lastwallarray.Count < 2)
                                return;

                            PointH tempPoint = new PointH();
                            int k;
                            // Takes the first crossing between consecutive recorded walls. If no
                            // pair crosses, tempPoint keeps the value from new PointH().
                            for (k = 0; k < m_lastwallarray.Count - 1; k++)
                            {
                                bool result = false;
                                result = CalTool.Get2LineCrossPt(m_lastwallarray[k].getStartpoint(), m_lastwallarray[k].getEndpoint(), m_lastwallarray[k + 1].getStartpoint(), m_lastwallarray[k + 1].getEndpoint(), true, ref tempPoint);
                                if (result)
                                {
                                    break;
                                }
                            }
                            m_CurWall.setstartPoint(tempPoint);

                            List<Wall> arrr1 = new List<Wall>();
                            foreach (Wall temw in m_lastwallarray)
                            {
                                    arrr1.Add(temw);
                            }
                            // When WallOverlappingWalls returns false, the method returns with the
                            // state still NEXT, so the user can click again.
                            bool gth = WallOverlappingWalls(m_CurWall, arrr1);

                            if (!gth) /// 防止了墙相交时，选中产生上面提高的现象
                                return;
                            arrr1.Add(m_CurWall);
                            calShareWall(tempPoint, arrr1);
                            m_CurWall.setLeftSide(false);
                        }
                        if (MouseClickState == 7)           /// 如果添加墙前强制选中由末端点进行绘制，则不进行角度计算，但是需要进行预期绘制墙与现存墙的连接
                        {
                            PointH tempPoint = new PointH();
                            // State 7 (body click in inside mode): the drawn wall's line is
                            // crossed with the wall first clicked.
                            bool result = CalTool.Get2LineCrossPt(m_lastwall.getStartpoint(), m_lastwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref tempPoint);
                            if (result)
                            {
                                // The clicked wall is cut at the crossing, and the drawn wall
                                // starts there, so all three walls meet at one point before the
                                // joint is computed.
                                Wall wall = newbreakwall(m_lastwall, tempPoint);
                                addWall(wall);
                                m_CurWall.setstartPoint(tempPoint);//更新新绘制墙的起始坐标0

                                List<Wall> arrr = new List<Wall>();
                                arrr.Add(m_lastwall);
                                arrr.Add(wall);
                                arrr.Add(m_CurWall);

                                calShareWall(tempPoint, arrr);
                                // MouseClickState 1 means the start is now fixed at the crossing.
                                MouseClickState = 1;
                            }
                            else
                            {
                                // Parallel lines give no crossing, so nothing is added and drawing
                                // continues.
                                return;
                            }
                        }

                    }
                    else
                    {
                        // Centre mode handles only state 6, the body click, here; it cuts and
                        // joins in the same way as state 7.
                        if (MouseClickState == 6)
                        {
                            PointH tempPoint = new PointH();
                            bool result = CalTool.Get2LineCrossPt(m_lastwall.getStartpoint(), m_lastwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref tempPoint);
                            if (result)
                            {
                                Wall wall = newbreakwall(m_lastwall, tempPoint);
                                addWall(wall);
                                m_CurWall.setstartPoint(tempPoint);

                                List<Wall> arrr = new List<Wall>();
                                arrr.Add(m_lastwall);
                                arrr.Add(wall);
                                arrr.Add(m_CurWall);

                                calShareWall(tempPoint, arrr);
                                MouseClickState = 1;                            /// 锁定不重新计算角度，以前两个墙的交点为开始坐标

                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    /// 根据选中的墙来添加房间
                    Room selectnew = new Room(m_scene, "房间temp");
                    // The wall and the point are read before the loop below walks hit to null.
                    Wall w = (Wall)hit.m_hitobject;
           
                    List<Room> temprooms = new List<Room>();
                    // A copy is taken, so the drawn wall's end does not share the hit's point
                    // object.
                    PointH clickedPt = hit.m_hitpoint.Clone();
                    while (hit != null)
                    {
                        Wall temw = (Wall)hit.m_hitobject;
                        List<Room> tem = selectnew.getRoomsByWall(temw);
                        foreach (Room temp in tem)
                        {
                            if (!temprooms.Contains(temp))
                            {
                                temprooms.Add(temp);
                            }
                        }
                        hit = hit.m_next;
                    }

                    //反选当前选中房间--根据当前选中点获取最终绑定的房间        
                    foreach (Room temp in m_selectrooms)
                    {
                        // m_curRoom becomes the last room in m_selectrooms that also holds a wall
                        // hit now; the break leaves only the inner loop.
                        foreach (Room temps in temprooms)
                        {
                            if (temp == temps)
                            {
                                m_curRoom = temp;
                                break;
                            }
                        }
                    }
                    // The drawn wall ends exactly at the clicked shared point, and its end flag is
                    // cleared because walls meet there.
                    m_CurWall.setendPoint(clickedPt);                    /// 锁定当前绘制墙的终点坐标，锁定为当前选中墙的距离终点最近的点坐标
                    m_CurWall.setRightSide(false);
                    m_CurWall.Fill_Center_Wall();                       /// 填充绘图需要的点
                    addWall(m_CurWall);                                 ///添加到墙的总集里，可以感知的方式添加墙
                    if (m_lastwall != null)
                    {
                        m_CurWall.connectWall(m_lastwall, true);            ///墙关联
                    }
                    // Joints are rebuilt at both ends, now that the wall is in the scene.
                    reCalcrossWall(clickedPt);                          ///重新打断墙
                    reCalcrossWall(m_CurWall.getStartpoint());
                    Add_arraylist(m_CurWall);                           ///将新墙添加到当前墙容器

                    roomcheck(m_arraylist);
                    redraw();

                    // 绘制下一个墙
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FIRST;
                    // The state goes back to FIRST, so the next click starts another wall.
                    YYFFinishCreate();
                }
            }
        }
		#endregion

		#region 左键单击实体中时的情况
        /// <summary>
        /// 根据墙的墙体位置创建墙--
        /// </summary>
        /// <param name="hit"></param>
        public void selectBody(Hitinfo hit)
        {
            // First click on the body of a wall: that wall becomes m_lastwall, and the drawn wall
            // starts at the snapped point on it.
            if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FIRST)
            {
                // m_lastwallarray is emptied here, so stale walls from an earlier endpoint click
                // cannot affect the crossing search later.
                m_LastwallFlag = 1;
                m_lastwallarray.Clear();
                Wall w = (Wall)hit.m_hitobject;
                m_lastwall = w;
                m_CurWall = NewWall();
                m_scene.ResetTempObject();
                m_scene.AddTempObject(m_CurWall);
                if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                {
                    m_CurWall.setstartPoint(m_scene.YF_AddFirstPoint);
                    m_CurWall.setendPoint(m_scene.YF_AddFirstPoint);
                    // 6 (centre) and 7 (inside) tell the second click to cut m_lastwall where the
                    // drawn wall crosses it.
                    MouseClickState = 6; /// 鼠标单击在现有墙体上，预绘制墙的起点定为墙体中点位置
                }
                else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
                {
                    MouseClickState = 7;
                    m_CurWall.setstart1point(m_scene.YF_AddFirstPoint);    /// 鼠标单击在现有墙体上，预绘制墙的起点定为墙体中点位置
                    m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
                }
                // From here mouse moves go to the preview and the next click goes to a NEXT
                // branch.
                m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;/// 水方动态进入墙的绘制方法里，其实就相当于当前的绘制为换成开始绘制的墙
            }
            else if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
            {
                // Fixes the start of the drawn wall first; this is the same per-state handling as
                // in selectPoint.
                if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
                {
                    if (MouseClickState == 3)                                             /// 鼠标双击了现存产生墙 然后再次墙靠近现存墙时，就将两面墙封口
                    {                                                                     /// state=3
                        if (m_lastwall != null)
                        {
                            m_CurWall.connectWall(m_lastwall, true);
                        }
                    }
                    if (MouseClickState == 5)        /// 如果添加墙前强制选中由末端点进行绘制，则不进行角度计算，但是需要进行预期绘制墙与现存墙的连接
                    {
                        if (m_lastwallarray.Count < 2)
                            return;

                        PointH tempPoint = new PointH();
                        int k;
                        for (k = 0; k < m_lastwallarray.Count - 1; k++)
                        {
                            bool result = false;
                            result = CalTool.Get2LineCrossPt(m_lastwallarray[k].getStartpoint(), m_lastwallarray[k].getEndpoint(), m_lastwallarray[k + 1].getStartpoint(), m_lastwallarray[k + 1].getEndpoint(), true, ref tempPoint);
                            if (result)
                            {
                                break;
                            }
                        }
                        m_CurWall.setstartPoint(tempPoint);

                        List<Wall> arrr1 = new List<Wall>();
                        foreach (Wall temw in m_lastwallarray)
                        {
                            arrr1.Add(temw);
                        }
                        bool gth = WallOverlappingWalls(m_CurWall, arrr1);

                        if (!gth) /// 防止了墙相交时，选中产生上面提高的现象
                            return;
                        arrr1.Add(m_CurWall);
                        calShareWall(tempPoint, arrr1);
                        m_CurWall.setLeftSide(false);
                    }
                    if (MouseClickState == 7)           /// 如果添加墙前强制选中由末端点进行绘制，则不进行角度计算，但是需要进行预期绘制墙与现存墙的连接
                    {
                        PointH tempPoint = new PointH();
                        bool result = CalTool.Get2LineCrossPt(m_lastwall.getStartpoint(), m_lastwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref tempPoint);
                        if (result)
                        {
                            Wall wall = newbreakwall(m_lastwall, tempPoint);
                            addWall(wall);
                            m_CurWall.setstartPoint(tempPoint);//更新新绘制墙的起始坐标0

                            List<Wall> arrr = new List<Wall>();
                            arrr.Add(m_lastwall);
                            arrr.Add(wall);
                            arrr.Add(m_CurWall);

                            calShareWall(tempPoint, arrr);
                            MouseClickState = 1;
                        }
                        else
                        {
                            return;
                        }

                    }
                }
                else
                {
                    // State 4, from a centre-mode click where several walls meet, starts from the
                    // first crossing of consecutive walls in m_lastwallarray.
                    if (MouseClickState == 4)
                    {

                        PointH tempPoint = new PointH();
                        int k;
                        // If fewer than two walls are recorded, or none cross, tempPoint keeps the
                        // value from new PointH().
                        for (k = 0; k < m_lastwallarray.Count - 1; k++)
                        {
                            bool result = false;
                            result = CalTool.Get2LineCrossPt(m_lastwallarray[k].getStartpoint(), m_lastwallarray[k].getEndpoint(), m_lastwallarray[k + 1].getStartpoint(), m_lastwallarray[k + 1].getEndpoint(), true, ref tempPoint);
                            if (result)
                            {
                                break;
                            }
                        }

                        List<Wall> arrr1 = new List<Wall>();

                        // The start is set before the overlap test, so the test sees the corrected
                        // wall.
                        m_CurWall.setstartPoint(tempPoint);
                        foreach (Wall temw in m_lastwallarray)
                        {
                            arrr1.Add(temw);
                        }
                        bool gth = WallOverlappingWalls(m_CurWall, arrr1);

                        if (!gth) /// 防止了墙相交时，选中产生上面提高的现象
                            return;
                        arrr1.Add(m_CurWall);
                        calShareWall(tempPoint, arrr1);

                        // Once the start is fixed, MouseClickState 1 stops the state-specific
                        // handling on later passes.
                        MouseClickState = 1;
                    }
                    // Centre body click: m_lastwall is cut where the drawn wall crosses it, and
                    // the three walls are joined there.
                    if (MouseClickState == 6)
                    {
                        PointH tempPoint = new PointH();
                        bool result = CalTool.Get2LineCrossPt(m_lastwall.getStartpoint(), m_lastwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref tempPoint);
                        if (result)
                        {
                            Wall wall = newbreakwall(m_lastwall, tempPoint);
                            addWall(wall);
                            m_CurWall.setstartPoint(tempPoint);

                            List<Wall> arrr = new List<Wall>();
                            arrr.Add(m_lastwall);
                            arrr.Add(wall);
                            arrr.Add(m_CurWall);

                            calShareWall(tempPoint, arrr);
                            // This branch sets 0 rather than 1.
                            MouseClickState = 0;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // This second click is on a body, so the drawn wall ends where it crosses the
                // clicked wall.
                Wall w = (Wall)hit.m_hitobject;
                Room newroom = new Room(m_scene, "房间temp");
                // m_selectrooms is replaced with the rooms of the drawn wall. m_curRoom becomes
                // the last of them that the clicked wall also belongs to.
                m_selectrooms = newroom.getRoomsByWall(m_CurWall);
                foreach (Room temp1 in m_selectrooms)
                {
                    foreach (Room tems in newroom.getRoomsByWall(w))
                    {
                        if (temp1 == tems)
                        {
                            m_curRoom = temp1;
                            break;
                        }
                    }
                }
                // The drawn wall already starts at the clicked wall's end, so there is no crossing
                // to close on.
                if (w.getEndpoint() == m_CurWall.getStartpoint())
                {
                    return;
                }
                PointH tempPoint1 = new PointH();
                // The drawn wall is extended to where it crosses the clicked wall. Parallel lines
                // give no crossing, so drawing goes on and nothing is added yet.
                bool flag = CalTool.Get2LineCrossPt(w.getStartpoint(), w.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref tempPoint1);
                if (!flag) /// 如果用户正在绘制和当前选中墙体如果是平行的话，会返回false标志，在此直接返回，继续用户接着绘制，知道两面墙相接
                {
                    return;
                }
                // The wall is registered with the scene and m_arraylist before its end is set to
                // the crossing.
                addWall(m_CurWall);
                m_arraylist.Add(m_CurWall); //将新墙添加到当前墙体容器中

                m_CurWall.setendPoint(tempPoint1);
                if (m_lastwall != null)
                {
                    // The two-argument connectWall form is used here; the other paths pass true.
                    m_CurWall.connectWall(m_lastwall);
                }
                // The clicked wall is cut at the crossing, so the drawn wall meets two pieces
                // rather than a wall's middle.
                Wall newwall = newbreakwall(w, tempPoint1);//将一个墙打断成两个墙
                addWall(newwall);
                List<Wall> arr = new List<Wall>();
                arr.Add(newwall);
                arr.Add(w);
                arr.Add(m_CurWall);
                // The joint is computed over all three walls meeting at the crossing.
                calShareWall(tempPoint1, arr);
                roomcheck(m_arraylist); //房间检查
                // ReCalAll runs after roomcheck, so its recalculation sees any rooms just formed.
                ReCalAll();
                redraw();
                // The state goes back to FIRST, so the next click starts another wall.
                m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FIRST;
                YYFFinishCreate();
            }
        }
		#endregion

        #region 智能识别房间方法

        /// <summary>
        /// Follows connected walls from startPt until one touches endPt, moving each wall from
        /// walls into array1. With A (P0-P1), B (P1-P2), C (P2-P3), a start of P0 and an end of P3,
        /// and GetOtherPoint giving the far end, array1 becomes A, B, C. If no wall touches the
        /// current point, the walk stops short.
        /// </summary>
        public void separateRoom(PointH startPt, PointH endPt, List<Wall> walls, ref List<Wall> array1)
        {
            foreach (Wall curwall in walls)
            {
                if (curwall.getStartpoint() == startPt || curwall.getEndpoint() == startPt)
                {
                    array1.Add(curwall);
                    // The caller's list is changed; removing visited walls keeps the walk from
                    // going back over them.
                    walls.Remove(curwall);
                    // A wall that also touches endPt ends the walk; otherwise the walk continues
                    // from the wall's other end.
                    if (curwall.getStartpoint() == endPt || curwall.getEndpoint() == endPt)
                        break;
                    else
                        separateRoom(curwall.GetOtherPoint(startPt, true), endPt, walls, ref array1);
                    // The loop ends right after the removal and the recursion, before its
                    // enumerator would move on over the changed list.
                    break;
                }
            }
        }
				/// <summary>
				/// Detects rooms in the given walls, then recalculates areas; the areas need the
				/// rooms detected first.
				/// </summary>
				public void roomcheck(List<Wall> lists)
        {
            New_RoomCheck(lists);
            New_ReCallAreals();
        }


        #endregion

        #region 其他

        /// <summary>
        /// 鼠标拖放时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnDragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// 对墙体起止点对调
        /// </summary>
        /// <param name="w">墙体类</param>
        public void startToend(Wall w)
        {
            // Reverses the direction of w. Copies are taken before any setter runs, so the second
            // assignment does not read a value already overwritten.
            PointH tempPoint1 = new PointH(w.getEndpoint().X, w.getEndpoint().Y);
            PointH tempPoint2 = new PointH(w.getStartpoint().X, w.getStartpoint().Y);

            w.setendPoint(tempPoint2);
            w.setstartPoint(tempPoint1);

            // After reversing, each face's points move to the other face and to the other end:
            // end1 takes start2, start2 takes end1, end2 takes start1, and start1 takes end2.
            tempPoint1 = new PointH(w.getend1point().X, w.getend1point().Y);
            tempPoint2 = new PointH(w.getstart2point().X, w.getstart2point().Y);
            w.setend1point(tempPoint2);
            w.setstart2point(tempPoint1);

            tempPoint1 = new PointH(w.getend2point().X, w.getend2point().Y);
            tempPoint2 = new PointH(w.getstart1point().X, w.getstart1point().Y);
            w.setend2point(tempPoint2);
            w.setstart1point(tempPoint1);


            // The start and end flags trade places along with the ends they describe.
            bool tempS;
            tempS = w.getLeftSide();
            w.setLeftSide(w.getRightSide());
            w.setRightSide(tempS);

            // Derived first and last points are refreshed only after every end and flag has been
            // swapped.
            w.setlastpoint();
            w.setfirstpoint();
        }
        #endregion

        #region 墙体方法

        /// <summary>
        /// 新增的墙体添加到图纸中的方法
        /// </summary>
        /// <param name="w">墙体对象</param>
        public void addWall(Wall w)
        {
            // Adds w to the scene, then calls readdobjs. The first and last points are set last,
            // after the wall is in the scene.
            m_scene.addObject(w, false);
            w.readdobjs();
            w.setfirstpoint();//设置墙的开头点
            w.setlastpoint();//设置墙的结束点
        }


        /// <summary>
        /// 将墙的端点取整后添加到图纸中
        /// </summary>
        /// <param name="w">墙体对象</param>
        [Obsolete("", true)]
        public void AddInWall(Wall w)
        {
            // Rounds both centre ends to whole units before adding the wall. Math.Round rounds
            // halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4. The Obsolete
            // attribute with true makes any call to this method fail to build.
            PointH stStartpoint = w.getStartpoint();
            PointH stEndpoint = w.getEndpoint();
            float x1 = Convert.ToSingle(Math.Round(stStartpoint.X));
            float y1 = Convert.ToSingle(Math.Round(stStartpoint.Y));

            float x2 = Convert.ToSingle(Math.Round(stEndpoint.X));
            float y2 = Convert.ToSingle(Math.Round(stEndpoint.Y));
            w.setstartPoint(new PointH(x1,y1));
            w.setendPoint(new PointH(x2,y2));

            m_scene.addObject(w, false);
            w.readdobjs();
            w.setfirstpoint();
            w.setlastpoint();
        }
        #endregion

        #region 墙体方法

        /// <summary>
        /// 实例化墙对象
        /// </summary>
        /// <returns></returns>
        public override DrawObject instanceobject()
        {
            // The base-class factory hook hands out a wall with the current style.
            return NewWall();
        }

        /// <summary>
        /// 实例化墙对象
        /// </summary>
        public Wall NewWall()
        {
            // Each new wall takes the current m_wallstyle at creation; changing the style later
            // does not affect walls already made.
            Wall wall = new Wall(m_scene, "墙");
            wall.SetWallType(m_wallstyle);
            return wall;
        }
        #endregion

        #region 墙体标注的处理
        /// <summary>
        /// Refits every wall with an end exactly at pt, typically after a neighbour was deleted. A
        /// single wall has that end refilled as a free end (FillWall with true for the start, false
        /// for the end) and its flag set. Two or more walls get their shared joint recomputed.
        /// </summary>
        public void PointWallreCal(PointH pt)
        {
            List<Wall> Linewall = new List<Wall>();

            foreach (DrawObject item in m_scene.getcurhouse().getWallList(true))
            {
                Wall wi = (Wall)item;
                if (wi.getStartpoint() == pt || wi.getEndpoint() == pt)
                    Linewall.Add((Wall)item);
            }
            // No wall ends at pt, so nothing needs refitting.
            if (Linewall.Count == 0) return;
            if (Linewall.Count == 1)
            {
                // Both ends are tested separately, so a wall whose two ends both equal pt is
                // refilled at each end.
                if (pt == Linewall[0].getStartpoint())
                {
                    Linewall[0].FillWall(true);
               
                    Linewall[0].setLeftSide(true);
                    Linewall[0].DoorToPts();
                }
                if (pt == Linewall[0].getEndpoint())
                {
                    Linewall[0].FillWall(false);
         
                    Linewall[0].setRightSide(true);
                    Linewall[0].DoorToPts();
                }
            }
            else
            {
                // Whether or not a room contains these walls, both branches below recompute the
                // joint and apply the same straight-line check.
                Room rm = new Room(this.m_scene,"房间");
                List<Room> rlist = rm.getRoomsByWalls(Linewall);
                if (rlist.Count == 0)
                {
                    // Recomputes the joint at pt over every wall that ends there.
                    calShareWall(pt, Linewall);
                    float ang1 = CalTool.GetLineAngle(Linewall[0].getStartpoint(), Linewall[0].getEndpoint());
                    float ang2 = CalTool.GetLineAngle(Linewall[1].getStartpoint(), Linewall[1].getEndpoint());
                    // When exactly two walls remain and their start-to-end angles differ by less
                    // than 0.001, they run on one line, so they are passed to reconnectTwoWall.
                    // For example, (0,0)-(100,0) and (100,0)-(200,0).
                    if (Linewall.Count == 2 && Math.Abs(ang1 - ang2) < 0.001)
                    {
                        reconnectTwoWall(Linewall);
                    }
                }
                else
                {
                    calShareWall(pt, Linewall);
                    float ang1 = CalTool.GetLineAngle(Linewall[0].getStartpoint(), Linewall[0].getEndpoint());
                    float ang2 = CalTool.GetLineAngle(Linewall[1].getStartpoint(), Linewall[1].getEndpoint());
                    if (Linewall.Count == 2 && Math.Abs(ang1 - ang2) < 0.001)
                    {
                        reconnectTwoWall(Linewall);
                    }
                }

            }

        }
        #endregion
    }
}
