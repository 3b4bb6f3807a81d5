/*
 * Handles mouse presses and moves for a wall-editing tool, which keeps its progress in
 * m_CreateState. mousedown advances that state machine: it can select an existing wall, start a
 * chain of walls, commit each segment, start and finish a single free-standing wall, or place a
 * room. mousemove updates the live preview, or drags the selected wall, its endpoint or its arc
 * point. The snapped point that mousemove stores in m_scene.YF_AddFirstPoint is the point the next
 * mousedown places; in the first-click and free-standing states, a press with no stored point ends
 * drawing instead. YYF_CalDrawWall commits the current segment, joins or splits the walls its ends
 * touch and updates rooms, then either opens the next preview segment or ends the chain.
 * New_HitWall and SetDim supply hit lists and dimension display to these paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ScenseBase;
using CXML_XMLHelper;

namespace ElteRel
{
    public partial class WallOperate : BaseOperate
    {
        // MouseDowm
        public override void mousedown(MOUSE_TYPE mousetype,
                                       int x,
                                       int y)
        {
            //处理鼠标单击时的未完全确定的矩形（一个矩形状暂存线）
            m_scene.ResetTempObject();
            //屏幕坐标
            PointH screenCoord = new PointH((float)x, (float)y);
            // Each left press records its position here first, before any state branch below can
            // return early.
            if (mousetype == MOUSE_TYPE.MOUSE_LEFT_DOWN)  //按下记下鼠标按下初始位置
            {
                m_mouseDownpos = screenCoord.Clone();
            }
            //右键放弃绘制操作
            if (mousetype == MOUSE_TYPE.MOUSE_RIGHT_DOWN)
            {
                // A right press with no wall in progress cancels the command. With a chain under
                // way it ends the chain, with a free-standing wall under way it ends that wall,
                // and in any other state it cancels.
                if ((m_CurWall == null))
                    cancel_click();
                else
                {
                    // The chain ends in FINISH, the same idle state the left-press paths return
                    // to, so the next left press goes through hit testing for selection.
                    if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                    {
                        m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                        YYFFinishCreate();   //结束绘制
                    }
                    else if (m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_Next)
                    {
                        YYFFinishCreate_AloneWall();   //结束绘制
                    }
                    else
                        cancel_click();
                }

            }
            if (mousetype == MOUSE_TYPE.MOUSE_LEFT_DOWN)
            {
                // Placing a room takes a single press. newmousedownroom places the room at the
                // press, then the room flag, the staged wall list and the staged room are cleared
                // so the next room starts empty. Area values are recomputed after the redraw.
                if (m_CreateState == WALL_CREATE_STATE.Wall_Create_Room)
                {
                    newmousedownroom(screenCoord);
                    m_CreateRoom = false;
                    m_curwallarray.Clear();
                    m_createroom = null;     //重置暂存墙体数组并制空
                    m_scene.ResetTempObject();
                    this.redraw();
                    New_ReCallAreals();
                }
                else
                {
                    // FINISH is the idle state. A press hit-tests the scene with tolerance 50 and,
                    // depending on whether a wall's body or one of its points was hit, arms a body
                    // drag or a point drag for mousemove.
                    if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FINISH)
                    {
                        Hitinfo hitinfo = m_scene.isHit(screenCoord, 50, true);
                        // Pressing empty space ends the selection through finshEnd and redraws. A
                        // hit on an object of another type, two checks below, only calls finshEnd
                        // and returns without a redraw.
                        if (hitinfo == null)
                        {
                            m_scene.finshEnd();
                            redraw();
                            return;
                        }
                        // The check uses the runtime class name, so only objects whose class is
                        // exactly Wall go on; the casts to Wall below rely on this.
                        if (hitinfo.m_hitobject.GetType().Name != "Wall")
                        {
                            m_scene.finshEnd();
                            return;
                        }
                        if (hitinfo.m_hitstate == HIT_STATE.HIT_BODY)
                        {
                            m_CurWall = (Wall)hitinfo.m_hitobject;
                            m_CurWall.New_GetDetailValue(screenCoord);
                            // An arc wall hit on its body only shows its arc point as a snap point
                            // and shows its dimensions. The state stays FINISH, so the arc's body
                            // is not dragged; its arc point is moved through the point-hit path
                            // and New_MoveArcPoint.
                            if (m_CurWall.N_WallType == WallType.Wall_Arc)
                            {
                                //新增参加移动的捕捉点
                                m_scene.YYF_AddShowGrandPoints(new List<PointH>() { m_CurWall.N_ArcPoint });
                                SetDim(m_CurWall, true);
                            }
                            else
                            {
                                // Free-standing walls use their own dimension routine. Other
                                // straight walls use SetDim, which labels the walls meeting this
                                // one at right angles.
                                if (m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
                                {
                                    Set_AloneWall_Dim(true, m_CurWall);
                                }
                                else
                                {
                                    SetDim(m_CurWall, true);
                                }
                                // The wall's two endpoints become snap points shown during the
                                // body drag.
                                List<PointH> gp = new List<PointH>();
                                gp.Add(m_CurWall.getStartpoint());
                                gp.Add(m_CurWall.getEndpoint());
                                //新增参加移动的捕捉点
                                m_scene.YYF_AddShowGrandPoints(gp);
                                // YYF_Mouse_downPoint is the anchor for incremental moves: each
                                // mousemove moves the wall from it to the cursor and then replaces
                                // it.
                                m_CreateState = WALL_CREATE_STATE.Wall_Move_WallBody;
                                YYF_Mouse_downPoint = screenCoord;
                            }
                        }
                        else if (hitinfo.m_hitstate == HIT_STATE.HIT_POINT)
                        {
                            // For a point hit, the anchor is the hit point reported by the hit
                            // test rather than the press position, so the first drag step starts
                            // from that exact point.
                            YYF_Mouse_downPoint = hitinfo.m_hitpoint;
                            m_CurWall = (Wall)hitinfo.m_hitobject;
                            m_CreateState = WALL_CREATE_STATE.Wall_Move_Point;
                        }
                        redraw();
                    }
                    else if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FIRST)
                    {
                        // YF_AddFirstPoint is the snapped point stored by the last mousemove in
                        // this state. If none was stored, the press ends the command instead of
                        // starting a wall.
                        if (m_scene.YF_AddFirstPoint == null)
                        {
                            m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                            FinishCreate();
                            return;
                        }
                        // In centre-line mode the new wall's centre line starts at the snapped
                        // point. The hit list tells the commit step whether that start lies on
                        // nothing, on a wall point or on a wall body.
                        if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                        {
                            Hitinfo hitinfo = New_HitWall(m_scene.YF_AddFirstPoint);
                            // Only the head of the hit chain is checked; if it is not a wall, the
                            // whole chain is dropped and the start counts as free.
                            if (hitinfo != null && hitinfo.m_hitobject.ClassName != "wall")
                                hitinfo = null;
                            // The preview wall starts with zero length, with both start and end at
                            // the snapped point; mousemove then stretches its end.
                            m_CurWall = NewWall();
                            m_CurWall.setstartPoint(m_scene.YF_AddFirstPoint);
                            m_CurWall.setendPoint(m_scene.YF_AddFirstPoint);
                            m_scene.AddTempObject(m_CurWall);  //只显示墙体，不显示标注
                            // m_Last_ClickState and YYF_Last_Hitinfo record how the start was
                            // placed. YYF_CalDrawWall reads them when this segment is committed,
                            // to decide whether to just add the wall, join it at a vertex or split
                            // a wall.
                            if (hitinfo == null)
                            {
                                this.m_Last_ClickState = WALL_Click_STATE.SelectNone;
                                m_CurWall.setLeftSide(true);
                            }
                            else if (hitinfo.m_hitstate == HIT_STATE.HIT_POINT)
                            {
                                this.m_Last_ClickState = WALL_Click_STATE.SelectPoint;
                            }
                            else if (hitinfo.m_hitstate == HIT_STATE.HIT_BODY)
                            {
                                this.m_Last_ClickState = WALL_Click_STATE.SelectBody;
                            }
                            YYF_Last_Hitinfo = hitinfo;
                        }//内墙
                        else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
                        {
                            // Inside mode snaps with YYF_InHit and sets the wall's start1/end1
                            // points instead of the centre start and end points. Apart from that,
                            // it classifies the start exactly as centre mode does.
                            Hitinfo hitinfo = YYF_InHit(m_scene.YF_AddFirstPoint);
                            if (hitinfo != null && hitinfo.m_hitobject.ClassName != "wall")
                                hitinfo = null;
                            m_CurWall = NewWall();
                            m_CurWall.setstart1point(m_scene.YF_AddFirstPoint);
                            m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
                            m_scene.AddTempObject(m_CurWall);  //只显示墙体，不显示标注
                            if (hitinfo == null)
                            {
                                this.m_Last_ClickState = WALL_Click_STATE.SelectNone;
                            }
                            else if (hitinfo.m_hitstate == HIT_STATE.HIT_POINT)
                            {
                                this.m_Last_ClickState = WALL_Click_STATE.SelectPoint;
                            }
                            else if (hitinfo.m_hitstate == HIT_STATE.HIT_BODY)
                            {
                                this.m_Last_ClickState = WALL_Click_STATE.SelectBody;
                            }
                            YYF_Last_Hitinfo = hitinfo;
                        }
                        // The start point is kept in YYF_Last_HitPoint for the join or split done
                        // at commit time, and NEXT makes the following press commit the segment.
                        YYF_Last_HitPoint = m_scene.YF_AddFirstPoint;
                        m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;
                    }
                    else if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                    {
                        // Any exception thrown while committing a segment is caught here. The
                        // command is cancelled and a message box reports that drawing has ended.
                        try
                        {
                            YYF_CalDrawWall();
                        }
                        catch (Exception)
                        {
                            cancel_click();
                            MessageBox.Show("绘制墙体发生异常,已结束绘制");
                        }
                    }
                    else if ((m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_First || m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_Next)
                        && m_scene.YF_AddFirstPoint == null)
                    {
                        // As for a chain, a click with no snapped point ends drawing; the
                        // redraw clears the dropped preview.
                        m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                        FinishCreate();
                        redraw();
                        return;
                    }
                    else if (m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_First)
                    {
                        // A free-standing wall is typed CYNENOR_WALLTYPE_ALONEWALL with both sides
                        // set. Like a chain segment, it starts with zero length at the snapped
                        // point.
                        m_CurWall = NewWall();
                        m_CurWall.N_WallType = WallType.CYNENOR_WALLTYPE_ALONEWALL;
                        m_CurWall.setLeftSide(true);
                        m_CurWall.setRightSide(true);
                        m_CurWall.setstartPoint(m_scene.YF_AddFirstPoint);
                        m_CurWall.setendPoint(m_scene.YF_AddFirstPoint);
                        m_scene.AddTempObject(m_CurWall);  //只显示墙体，不显示标注

                        m_CreateState = WALL_CREATE_STATE.Wall_Create_AloneWall_Next;
                    }//Wall_Create_AloneWall_Next
                    else if (m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_Next)
                    {
                        // The second press fixes the end, fills the centre data from it, adds the
                        // wall and hides its dimensions. On this path a free-standing wall is a
                        // single segment, so drawing ends here.
                        m_CurWall.setendPoint(m_scene.YF_AddFirstPoint);
                        m_CurWall.Fill_Center_Wall();
                        addWall(m_CurWall);
                        m_CurWall.New_SetShowDim(false, false);
                        YYFFinishCreate_AloneWall();   //结束绘制
                    }//endif

                    else
                    {
                        // Any other state, including a move state left over from a drag, falls
                        // back to FINISH on a left press.
                        m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;

                    }
                }
            }
        }
        /// <summary>
        /// Collects every wall of the current house whose hit test at curPT (tolerance 10) reports
        /// an object. The results are linked through m_next in wall-list order and the first is
        /// returned; null means nothing was hit. retinfo walks the tail while otherretinfo keeps
        /// the head. For example, walls A, B and C with only A and C hit give A.m_next = C, and A
        /// is returned.
        /// </summary>
        public Hitinfo New_HitWall(PointH curPT)
        {
            Hitinfo retinfo = null;
            Hitinfo otherretinfo = retinfo;
            List<Wall> tlist = m_scene.getcurhouse().getWallList(true);
            foreach (Wall twall in tlist)
            {
                // Each wall's isHit result is read directly, with a null m_hitobject marking a
                // miss, so isHit must return an object even when nothing was hit.
                Hitinfo tinfo = twall.isHit(curPT, 10, true);
                if (tinfo.m_hitobject != null )
                {
                    if (retinfo == null)
                        otherretinfo = retinfo = tinfo;
                    else
                    {
                        retinfo.m_next = tinfo;
                        retinfo = tinfo;
                    }
                }
            }
            return otherretinfo;
        }
        /// <summary>
        /// Clears the temporary objects, then shows dimensions for optwall's type. For an ordinary
        /// wall, the walls found at its start and end points that meet it at 90 degrees get
        /// dimension lines and are linked back to optwall and this operator. An arc shows its own
        /// dimensions, with text as showtext says; a free-standing wall shows its own dimensions
        /// without text. Any other type shows nothing.
        /// </summary>
        public void SetDim(Wall optwall, bool showtext)
        {
            m_scene.ResetTempObject();
            if (optwall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL)
            {
                List<Wall> allwall = new List<Wall>();
                List<Wall> tempstartwalls = YYF_GetWallByPoint(optwall.getStartpoint());
                List<Wall> tempendwalls = YYF_GetWallByPoint(optwall.getEndpoint());
                allwall.AddRange(tempstartwalls);
                // A wall found at both ends appears twice in the list and is processed twice.
                allwall.AddRange(tempendwalls);
                foreach (Wall lastwall in allwall)
                {
                    // The angle is multiplied by 57.3 and truncated, so only results that land on
                    // exactly 90 qualify. A raw 1.5708 gives 90.007, which truncates to 90 and is
                    // labelled; 1.57 gives 89.961, which truncates to 89 and is skipped.
                    int angle = (int)(CalTool.Get2LineAngle(lastwall.getStartpoint(), lastwall.getEndpoint(), optwall.getStartpoint(), optwall.getEndpoint()) * 57.3);
                    if (angle == 90)
                    {
                        lastwall.N_TextBoxIsUp = 1;

                        lastwall.VALLELIAMouseClickWall = optwall;
                        lastwall.VALLELIAMouseClickWallOperate = this;
                        // In centre mode the dimension is calculated and then shown; other modes
                        // use the outer dimension routine, which takes the same two flags.
                        if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                        {
                            lastwall.New_CalWallDim(true);
                            lastwall.New_SetShowDim(true, showtext);
                        }
                        else
                        {
                            lastwall.New_Set_Out_Norman_WallDim(true, showtext);
                        }
                    }
                }
            }
            else if (optwall.N_WallType == WallType.Wall_Arc)
            {
                // For an arc, the dimension is calculated on the arc itself with the false flag,
                // not on neighbouring walls.
                optwall.VALLELIAMouseClickWallOperate = this;
                optwall.N_TextBoxIsUp = 1;
                optwall.New_CalWallDim(false);
                optwall.New_SetShowDim(true, showtext);
            }
            else if (optwall.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
            {
                optwall.New_CalWallDim(false);
                optwall.New_SetShowDim(true, false);
            }
        }

        /// <summary>
        /// Commits m_CurWall, whose end is the snapped point m_scene.YF_AddFirstPoint. First the
        /// segment's start is tied in according to m_Last_ClickState: free, on a vertex, or on a
        /// wall body. Then the end is classified by a fresh hit test. A free end opens a new
        /// preview segment and keeps drawing. An end on a vertex or a body joins or splits there,
        /// recalculates, runs room detection on the walls in m_arraylist and finishes the chain.
        /// </summary>
        public void YYF_CalDrawWall()
        {
            if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)   //中墙
            {
                Hitinfo curhitinfo = New_HitWall(m_scene.YF_AddFirstPoint);
                // The loop keeps the first entry whose class name is wall. If no entry matches,
                // curhitinfo still holds the head, and the next check clears it.
                for (Hitinfo thitinfo = curhitinfo;thitinfo!=null;thitinfo=thitinfo.m_next)
                {
                    if (thitinfo.m_hitobject.ClassName == "wall")
                    {
                        curhitinfo = thitinfo;
                        break;
                    }
                }
                if (curhitinfo != null && curhitinfo.m_hitobject.ClassName != "wall")
                    curhitinfo = null;
                //两墙刚好重合不能绘制，判断选择的墙是否在当前绘制的墙线上
                if ((curhitinfo != null) && (curhitinfo.m_hitstate == HIT_STATE.HIT_BODY))
                {
                    Wall tempwall = (Wall)curhitinfo.m_hitobject;
                    int pwallangle = (int)(CalTool.Get2LineAngle(m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), tempwall.getStartpoint(), tempwall.getEndpoint()) * 57.3);
                    if (pwallangle == 0 || pwallangle == 180)
                    {
                        m_scene.AddTempObject(m_CurWall);  //只显示墙体，不显示标注
                        return;
                    }
                }
                // The segment's dimensions are hidden before it becomes a permanent wall.
                m_CurWall.New_SetShowDim(false, false);
                // SelectNone means the start was on empty space. The wall is added, tracked in
                // m_arraylist and connected to the previous segment of the chain, and then it
                // becomes the previous segment.
                if (m_Last_ClickState == WALL_Click_STATE.SelectNone)
                {
                    addWall(m_CurWall);
                    Add_arraylist(m_CurWall);
                    if (m_lastwall != null)
                        m_CurWall.connectWall(m_lastwall);
                    m_lastwall = m_CurWall;
                }
                else if (m_Last_ClickState == WALL_Click_STATE.SelectPoint)  //选择了原始点
                {
                    // SelectPoint means the start was on a vertex. All walls in the remembered hit
                    // chain, plus the new wall, are passed to calShareWall at that vertex before
                    // the new wall is added and connected.
                    List<Wall> listwall = new List<Wall>();
                    for (Hitinfo temphitinfo = YYF_Last_Hitinfo; temphitinfo != null; temphitinfo = temphitinfo.m_next)
                    {
                        if (temphitinfo.m_hitobject.ClassName == "wall")
                        {
                            listwall.Add((Wall)temphitinfo.m_hitobject);
                        }
                    }
                    listwall.Add(m_CurWall);
                    calShareWall(YYF_Last_HitPoint, listwall);
                    addWall(m_CurWall);
                    Add_arraylist(m_CurWall);
                    if (m_lastwall != null)
                        m_CurWall.connectWall(m_lastwall);
                    m_lastwall = m_CurWall;
                }
                else if (m_Last_ClickState == WALL_Click_STATE.SelectBody)  //选择的事原始位置
                {
                    // SelectBody means the start was on a wall body. That wall is split at the
                    // start point by breakWall, and the returned piece is added and inserted into
                    // each room that held the original. The two pieces and the new wall are then
                    // joined at that point.
                    Add_arraylist(m_CurWall);
                    Wall wall = (Wall)YYF_Last_Hitinfo.m_hitobject;
                    Wall newwall = breakWall(wall, YYF_Last_HitPoint);
                    addWall(newwall);

                    // The Room built here only serves to call getRoomsByWall on the original wall.
                    Room tempr = new Room(m_scene, "temproom");
                    List<Room> rooms = tempr.getRoomsByWall(wall);
                    foreach (Room room in rooms)
                    {
                        room.YYF_InsertWall(newwall);
                    }
                    List<Wall> tempwalllist = new List<Wall>();
                    tempwalllist.Add(wall);
                    tempwalllist.Add(newwall);
                    tempwalllist.Add(m_CurWall);
                    calShareWall(YYF_Last_HitPoint, tempwalllist);
                    addWall(m_CurWall);
                    if (m_lastwall != null)
                        m_CurWall.connectWall(m_lastwall);
                    m_lastwall = m_CurWall;
                }
                // If no wall is under the end, a new zero-length preview starts there with click
                // state SelectNone and drawing stays in NEXT, which chains the next segment from
                // this point.
                if (curhitinfo == null)
                {
                    m_CurWall = NewWall();
                    m_CurWall.setstartPoint(m_scene.YF_AddFirstPoint);
                    m_CurWall.setendPoint(m_scene.YF_AddFirstPoint);
                    m_scene.AddTempObject(m_CurWall);  //只显示墙体，不显示标注
                    m_Last_ClickState = WALL_Click_STATE.SelectNone;
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;
                }
                else if (curhitinfo.m_hitstate == HIT_STATE.HIT_POINT)
                {
                    // An end on an existing vertex joins the new wall to every wall there, which
                    // closes the chain.
                    List<Wall> listwall = new List<Wall>();
                    for (Hitinfo temphitinfo = curhitinfo; temphitinfo != null; temphitinfo = temphitinfo.m_next)
                    {
                        if (temphitinfo.m_hitobject.ClassName == "wall")
                        {
                            listwall.Add((Wall)temphitinfo.m_hitobject);
                        }
                    }
                    listwall.Add(m_CurWall);
                    calShareWall(m_scene.YF_AddFirstPoint, listwall);
                    //连接墙础，处理
                    ReCalAll();
                    // roomcheck runs over every wall committed during this chain, as gathered by
                    // Add_arraylist. Then the snapped point and the XLine and YLine values are
                    // reset before finishing.
                    roomcheck(m_arraylist);
                    m_scene.YF_AddFirstPoint = null;
                    m_scene.XLine = 0;
                    m_scene.YLine = 0;
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;//取消墙绘制的命令
                    YYFFinishCreate();   //结束绘制
                }
                //在墙体上点击
                else if (curhitinfo.m_hitstate == HIT_STATE.HIT_BODY)
                {
                    // An end on a wall body splits that wall at the end point and joins the two
                    // pieces with the new wall there. Drawing then finishes as it does for a
                    // vertex.
                    PointH tpt = m_scene.YF_AddFirstPoint;
                    Wall wall = (Wall)curhitinfo.m_hitobject;
                    Wall newwall = breakWall(wall, tpt);
                    addWall(newwall);
                    //加入到房间中，房间墙体重新排序
                    Room tempr = new Room(m_scene, "temproom");
                    List<Room> rooms = tempr.getRoomsByWall(wall);
                    foreach (Room room in rooms)
                    {
                        room.YYF_InsertWall(newwall);
                    }
                    //处理共线方程式，并放入墙链表
                    List<Wall> listwall = new List<Wall>();
                    listwall.Add(wall);
                    listwall.Add(newwall);
                    listwall.Add(m_CurWall);
                    calShareWall(tpt, listwall);
                    ReCalAll();
                    roomcheck(m_arraylist);
                    m_scene.YF_AddFirstPoint = null;
                    m_scene.XLine = 0;
                    m_scene.YLine = 0;
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                    YYFFinishCreate();   //结束绘制
                }

            }
            else if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)   //内墙
            {
                // Inside mode follows the same three start cases and three end cases. It places
                // shared corners where wall lines cross, found with Get2LineCrossPt, instead of at
                // the pressed point, and connects segments with connectWall(..., true).
                Hitinfo curhitinfo = YYF_InHit(m_scene.YF_AddFirstPoint);
                if (curhitinfo != null && curhitinfo.m_hitobject.ClassName != "wall")
                    curhitinfo = null;

                // The segment's text line and its label are hidden and marked as not added before
                // the wall is committed.
                m_CurWall.m_textline.Visible = false;
                m_CurWall.m_textline.showtxt.Visible = false;
                m_CurWall.m_textline.m_IsAddTxtLine = false;
                if (m_Last_ClickState == WALL_Click_STATE.SelectNone)
                {
                    addWall(m_CurWall);
                    Add_arraylist(m_CurWall);
                    if (m_lastwall != null)
                        m_CurWall.connectWall(m_lastwall, true);
                    m_lastwall = m_CurWall;
                }
                else if (m_Last_ClickState == WALL_Click_STATE.SelectPoint)  //选择了原始点
                {
                    // SelectPoint in inside mode adds the wall first, then collects the walls in
                    // the remembered hit chain to find where the new wall's line crosses them.
                    addWall(m_CurWall);
                    Add_arraylist(m_CurWall);
                    PointH tempp = new PointH();
                    List<Wall> listwall = new List<Wall>();
                    for (Hitinfo temphitinfo = YYF_Last_Hitinfo; temphitinfo != null; temphitinfo = temphitinfo.m_next)
                    {
                        if (temphitinfo.m_hitobject.ClassName == "wall")
                        {
                            listwall.Add((Wall)temphitinfo.m_hitobject);
                        }
                    }
                    // With a single wall at the vertex, the crossing of its line with the new
                    // wall's line becomes the shared corner. Whichever end of that wall
                    // YYF_GetWallStartOrPoint picks for the hit point is moved onto the crossing,
                    // and the new wall starts there. If the lines do not cross, nothing is moved.
                    if (listwall.Count <= 1)
                    {
                        PointH cendp = new PointH();
                        bool crossed = CalTool.Get2LineCrossPt(listwall[0].getStartpoint(), listwall[0].getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref cendp);
                        if (crossed)
                        {
                            bool yesdodo = listwall[0].YYF_GetWallStartOrPoint(YYF_Last_Hitinfo.m_hitpoint);
                            if (yesdodo)
                            {
                                listwall[0].setstartPoint(cendp);
                            }
                            else
                            {
                                listwall[0].setendPoint(cendp);

                            }
                            m_CurWall.setstartPoint(cendp);
                            reCalcrossWall(cendp);
                        }
                    }
                    else
                    {
                        // With several walls there, only those whose lines cross the new wall's
                        // line are kept. cendp is left holding the crossing from the last wall
                        // tested.
                        PointH cendp = new PointH();
                        List<Wall> cwalllist = new List<Wall>();
                        foreach (Wall yestwall in listwall)
                        {
                            bool crossed = CalTool.Get2LineCrossPt(yestwall.getStartpoint(), yestwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref cendp);
                            if (crossed)
                            {
                                cwalllist.Add(yestwall);
                            }
                        }
                        // With one crossing wall, the crossing is recomputed for that wall. If it
                        // is already one of that wall's points, the new wall just starts there;
                        // otherwise that wall is split at the crossing and the piece goes into its
                        // rooms.
                        if (cwalllist.Count <= 1)
                        {
                            Wall tempwall = cwalllist[0];
                            bool crossed = CalTool.Get2LineCrossPt(tempwall.getStartpoint(), tempwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref cendp);
                            if (crossed)
                            {
                                if (tempwall.YYF_GetAllPoint().Contains(cendp))
                                {
                                    m_CurWall.setstartPoint(cendp);
                                    reCalcrossWall(cendp);
                                }
                                else
                                {
                                    m_CurWall.setstartPoint(cendp);
                                    Wall newwall = breakWall(tempwall, cendp);
                                    addWall(newwall);
                                    //加入到房间中，房间墙体重新排序
                                    Room tempr = new Room(m_scene, "temproom");
                                    List<Room> rooms = tempr.getRoomsByWall(tempwall);
                                    foreach (Room room in rooms)
                                    {
                                        List<Wall> newroomWS = new List<Wall>();
                                        room.AddWall(newwall);
                                        // After the piece is added, each room's wall list is
                                        // copied into a new list and passed back to YYF_SetWalls
                                        // together with the room's ground.
                                        room.getwalls().ForEach(aw =>
                                        {
                                            newroomWS.Add(aw);                                            
                                        });
                                        room.YYF_SetWalls(newroomWS,room.RoomGround);
                                    }
                                    List<Wall> tempwalllist = new List<Wall>();
                                    tempwalllist.Add(tempwall);
                                    tempwalllist.Add(newwall);
                                    reCalcrossWall(cendp);
                                    
                                    
                                }

                            }
                        }
                        else
                        {
                            // With two or more crossing walls, the start is taken from
                            // YYF_GetWallCenterPoint of the first crossing wall at the remembered
                            // hit point.
                            PointH sp = cwalllist[0].YYF_GetWallCenterPoint(YYF_Last_Hitinfo.m_hitpoint);
                            m_CurWall.setstartPoint(sp);
                            reCalcrossWall(sp);
                        }
                    }

                    if (m_lastwall != null)
                    {
                        m_CurWall.connectWall(m_lastwall, true);
                    }
                    m_lastwall = m_CurWall;
                }
                else if (m_Last_ClickState == WALL_Click_STATE.SelectBody)  //选择的original位置
                {
                    // SelectBody in inside mode moves the start to where the new wall's line
                    // crosses the hit wall's line. The hit wall is split there unless the crossing
                    // equals one of its ends; if the lines do not cross, the start stays as it
                    // was.
                    addWall(m_CurWall);
                    Add_arraylist(m_CurWall);
                    Wall wall = (Wall)YYF_Last_Hitinfo.m_hitobject;
                    PointH tempp = new PointH();
                    bool crossed = CalTool.Get2LineCrossPt(wall.getStartpoint(), wall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref tempp);
                    if (crossed)
                    {
                        m_CurWall.setstartPoint(tempp);
                        if (wall.getStartpoint() == tempp || wall.getEndpoint() == tempp)
                        {
                            //啥也不用处理
                        }
                        else
                        {
                            Wall newwall = breakWall(wall, tempp);
                            addWall(newwall);
                            //加入到房间中，房间墙体重新排序
                            Room tempr = new Room(m_scene, "temproom");
                            List<Room> rooms = tempr.getRoomsByWall(wall);
                            foreach (Room room in rooms)
                            {
                                List<Wall> newroomWS = new List<Wall>();
                                room.AddWall(newwall);
                                room.getwalls().ForEach(aw =>
                                {
                                    newroomWS.Add(aw);
                                });
                                room.YYF_SetWalls(newroomWS, room.RoomGround);
                                
                            }
                            List<Wall> tempwalllist = new List<Wall>();
                            tempwalllist.Add(wall);
                            tempwalllist.Add(newwall);
                            reCalcrossWall(tempp);
                        }

                    }
                    if (m_lastwall != null)
                    {
                        m_CurWall.connectWall(m_lastwall, true);
                    }
                    m_lastwall = m_CurWall;
                }
                // A free end starts the next preview from start1/end1 at the snapped point and
                // clears YYF_Last_Hitinfo, so the next commit takes the SelectNone path.
                if (curhitinfo == null)
                {
                    m_CurWall = NewWall();
                    m_CurWall.setstart1point(m_scene.YF_AddFirstPoint);
                    m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
                    m_scene.AddTempObject(m_CurWall);  //只显示墙体，不显示标注
                    YYF_Last_Hitinfo = curhitinfo;

                    m_Last_ClickState = WALL_Click_STATE.SelectNone;
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;
                }
                else if (curhitinfo.m_hitstate == HIT_STATE.HIT_POINT)
                {
                    // An end on a vertex mirrors the start case, but it moves the new wall's end
                    // instead of its start and tests against the current snapped point. After a
                    // split, the piece is only added to its rooms, without the YYF_SetWalls step
                    // used in the other branches.
                    List<Wall> listwall = new List<Wall>();
                    for (Hitinfo temphitinfo = curhitinfo; temphitinfo != null; temphitinfo = temphitinfo.m_next)
                    {
                        if (temphitinfo.m_hitobject.ClassName == "wall")
                        {
                            listwall.Add((Wall)temphitinfo.m_hitobject);
                        }
                    }
                    if (listwall.Count <= 1)
                    {
                        PointH cendp = new PointH();
                        bool crossed = CalTool.Get2LineCrossPt(listwall[0].getStartpoint(), listwall[0].getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref cendp);
                        if (crossed)
                        {
                            bool yesdodo = listwall[0].YYF_GetWallStartOrPoint(m_scene.YF_AddFirstPoint);
                            if (yesdodo)
                            {
                                listwall[0].setstartPoint(cendp);
                            }
                            else
                            {
                                listwall[0].setendPoint(cendp);

                            }
                            m_CurWall.setendPoint(cendp);
                            reCalcrossWall(cendp);
                        }
                    }
                    else
                    {
                        PointH cendp = new PointH();
                        List<Wall> cwalllist = new List<Wall>();
                        foreach (Wall yestwall in listwall)
                        {
                            bool crossed = CalTool.Get2LineCrossPt(yestwall.getStartpoint(), yestwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref cendp);
                            if (crossed)
                            {
                                cwalllist.Add(yestwall);
                            }
                        }
                        if (cwalllist.Count <= 1)
                        {
                            Wall tempwall = cwalllist[0];
                            bool crossed = CalTool.Get2LineCrossPt(tempwall.getStartpoint(), tempwall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref cendp);
                            if (crossed)
                            {
                                if (tempwall.YYF_GetAllPoint().Contains(cendp))
                                {
                                    m_CurWall.setendPoint(cendp);
                                    reCalcrossWall(cendp);
                                }
                                else
                                {
                                    m_CurWall.setendPoint(cendp);
                                    Wall newwall = breakWall(tempwall, cendp);
                                    addWall(newwall);
                                    //加入到房间中，房间墙体重新排序
                                    Room tempr = new Room(m_scene, "temproom");
                                    List<Room> rooms = tempr.getRoomsByWall(tempwall);
                                    foreach (Room room in rooms)
                                    {
                                        room.AddWall(newwall);
                                    }
                                    List<Wall> tempwalllist = new List<Wall>();
                                    tempwalllist.Add(tempwall);
                                    tempwalllist.Add(newwall);
                                    reCalcrossWall(cendp);
                                }

                            }
                        }
                        else
                        {
                            PointH sp = cwalllist[0].YYF_GetWallCenterPoint(m_scene.YF_AddFirstPoint);
                            m_CurWall.setendPoint(sp);
                            reCalcrossWall(sp);
                        }
                    }
                    // Recalculation, room detection over m_arraylist and the reset of the snapped
                    // point and guide values run whether or not a crossing was found above.
                    ReCalAll();
                    roomcheck(m_arraylist);
                    m_scene.YF_AddFirstPoint = null;
                    m_scene.XLine = 0;
                    m_scene.YLine = 0;
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;//取消墙绘制的命令
                    YYFFinishCreate();   //结束绘制
                }
                //在墙体上点击
                else if (curhitinfo.m_hitstate == HIT_STATE.HIT_BODY)
                {
                    // An end on a wall body moves the end to the crossing and splits the hit wall
                    // there. The chain finishes whether or not the lines cross.
                    Wall wall = (Wall)curhitinfo.m_hitobject;
                    PointH tempp = new PointH();
                    bool crossed = CalTool.Get2LineCrossPt(wall.getStartpoint(), wall.getEndpoint(), m_CurWall.getStartpoint(), m_CurWall.getEndpoint(), true, ref tempp);
                    if (crossed)
                    {
                        m_CurWall.setendPoint(tempp);
                        Wall newwall = breakWall(wall, tempp);
                        addWall(newwall);
                        //加入到房间中，房间墙体重新排序
                        Room tempr = new Room(m_scene, "temproom");
                        List<Room> rooms = tempr.getRoomsByWall(wall);
                        foreach (Room room in rooms)
                        {
                            List<Wall> newroomWS = new List<Wall>();
                            room.AddWall(newwall);
                            room.getwalls().ForEach(aw =>
                            {
                                newroomWS.Add(aw);
                            });
                            room.YYF_SetWalls(newroomWS, room.RoomGround);

                        }
                        List<Wall> tempwalllist = new List<Wall>();
                        tempwalllist.Add(wall);
                        tempwalllist.Add(newwall);
                        reCalcrossWall(tempp);                        
                    }
                    ReCalAll();
                    roomcheck(m_arraylist);
                    m_scene.YF_AddFirstPoint = null;
                    m_scene.XLine = 0;
                    m_scene.YLine = 0;
                    m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                    YYFFinishCreate();   //结束绘制
                }
            }
            // Every path that falls through to here ends with a redraw; the parallel-wall refusal
            // returns before reaching it.
            redraw();
        }
        /// <summary>
        /// Adds a wall to m_arraylist unless List.Contains already finds it, so the list that
        /// roomcheck receives holds each wall once even when several branches add the same one.
        /// </summary>
        public void Add_arraylist(Wall addw)
        {
            if (!(m_arraylist.Contains(addw)))
            {
                m_arraylist.Add(addw);
            }
        }
        // MouseMove
        public override void mousemove(MOUSE_TYPE mousetype,
                                       int x,
                                       int y)
        {
            // mousemove dispatches on the same state as mousedown: it drags a selected wall or
            // point, or updates the snapped preview while drawing.
            PointH screenCoord = new PointH((float)x, (float)y);
            if ( m_CreateState == WALL_CREATE_STATE.Wall_Create_Room)
            {
                RoomMoving(screenCoord);
            }//mousemove
            else if (m_CreateState == WALL_CREATE_STATE.Wall_Move_WallBody)
            {
                //确保至少点击了一次鼠标
                if (YYF_Mouse_downPoint == screenCoord)
                    return;
                //清除捕捉画线。
                m_scene.XLine = 0;
                m_scene.YLine = 0;
                m_scene.YYF_AddShowGrandPoints(null);
                // An ordinary wall is moved from YYF_Mouse_downPoint to the cursor; then its
                // temporary objects are rebuilt with right-angle dimensions without text, and
                // areas are recomputed. A free-standing wall uses its own move routine. Arc walls
                // never reach this state from mousedown.
                if (m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL)
                {
                    m_scene.m_drawpanel.Focus();
                    m_scene.ResetTempObject();
                    VALLELIA_NewWallMove(YYF_Mouse_downPoint, screenCoord, m_CurWall);
                    SetDim(m_CurWall,false);
                    New_ReCallAreals();
                    redraw();
                }
                else if (m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
                {
                    
                    YYF_NewWallMove_AloneWall(YYF_Mouse_downPoint, screenCoord, m_CurWall);
                    redraw();
                }
                // Moving the anchor to the cursor makes each call work on the latest step only.
                // From an anchor of (100,100) and a cursor at (104,97), the wall moves from the
                // first point to the second, and the next move starts at (104,97).
                YYF_Mouse_downPoint = screenCoord;
            }//Wall
            else if (m_CreateState == WALL_CREATE_STATE.Wall_Move_Point)
            {
                //确保至少点击了一次鼠标
                if (YYF_Mouse_downPoint == screenCoord)
                    return;
                // For a free-standing wall, the dragged point goes through New_CatchWall_AllPoint
                // with tolerance 100, given a list of the wall's four corner points and the
                // current anchor. The returned point replaces the cursor for the move.
                if (m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
                {
                    List<PointH> IngorePH = new List<PointH>();
                    IngorePH.Add(m_CurWall.getstart1point());
                    IngorePH.Add(m_CurWall.getstart2point());
                    IngorePH.Add(m_CurWall.getend1point());
                    IngorePH.Add(m_CurWall.getend2point());
                    IngorePH.Add(YYF_Mouse_downPoint);
                    screenCoord = m_scene.getcurhouse().New_CatchWall_AllPoint(screenCoord, IngorePH, 100);
                    New_MoveWallPoint_AloneWall(YYF_Mouse_downPoint, screenCoord, m_CurWall);
                }
                else if (m_CurWall.N_WallType == WallType.Wall_Arc)
                {
                    // For an arc wall, the point drag moves its arc point through New_MoveArcPoint
                    // instead of moving an endpoint.
                    New_MoveArcPoint(screenCoord);
                }
                else if (m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL)
                {
                    // An ordinary wall moves the grabbed point from the anchor to the cursor; the
                    // anchor then advances to a clone of the cursor.
                    New_MoveWallPoint(YYF_Mouse_downPoint, screenCoord, m_CurWall);
                }
                //记录此次movepoint位置
                YYF_Mouse_downPoint = screenCoord.Clone();
            }//point
            else if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_FIRST)
            {
                // Before the first press only the snapped start is updated: centre mode snaps with
                // tolerance 200, other modes with 150. The result in YF_AddFirstPoint is the point
                // mousedown will use.
                if (m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
                {
                    //捕捉到中轴线
                    PointH cutptt = YYF_CenterCatchPoint(screenCoord, 200);
                    m_scene.YF_AddFirstPoint = cutptt;
                    redraw();
                }
                else
                {
                    PointH cutptt = YYF_InCatchPoint(screenCoord, 150);
                    m_scene.YF_AddFirstPoint = cutptt;
                    redraw();
                }
            }
            else if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
            {
                // While a chain segment is open, the preview end follows the cursor through
                // VALLELIA_CreateWallMove, unless the cursor sits on one of the wall's own points.
                if (m_CurWall == null)
                    return;
                if (m_CurWall.YYF_GetAllPoint().Contains(screenCoord))
                    return;
                VALLELIA_CreateWallMove(screenCoord, 200, true);
            }
            else if (m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_First)
            {
                // A free-standing start snaps to house points within tolerance 100.
                PointH cutptt = m_scene.getcurhouse().New_CatchWall_AllPoint(screenCoord, 100);
                m_scene.YF_AddFirstPoint = cutptt;
                redraw();
            }
            else if (m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_Next)
            {
                if (m_CurWall == null)
                    return;
                // The end snaps within 100, with the wall's start passed as the first list. An end
                // equal to the start would give a zero-length wall and is skipped, and so is a
                // point equal to the last stored one, which avoids recomputing when the snap has
                // not changed.
                PointH catchpt = m_scene.getcurhouse().New_CatchWall_AllPoint(new List<PointH>() { m_CurWall.getStartpoint() }, screenCoord, null, 100);
                if (m_CurWall.getStartpoint().X ==  catchpt.X && m_CurWall.getStartpoint().Y == catchpt.Y)
                {
                    return;
                }
                if (m_scene.YF_AddFirstPoint == catchpt)
                {
                    return;
                }

                // The end is set, the centre data is refilled, and the dimension is calculated and
                // shown without text before the panel takes focus.
                m_CurWall.setendPoint(catchpt);
                m_CurWall.Fill_Center_Wall();
                m_CurWall.New_CalWallDim(true);
                m_CurWall.New_SetShowDim(true, false);
                
                m_scene.m_drawpanel.Focus();
                
                // The stored copy is what the next move compares against, and it is the end that
                // mousedown fixes on the second press.
                m_scene.YF_AddFirstPoint = catchpt.Clone();

                redraw();

            }
        }
        /// <summary>
        /// Drags the arc point of m_CurWall along a line through the arc's centre. The centre is
        /// recalculated first, and a direction is taken from Cal_LineCenterPoint of the chord with
        /// 500. The cursor is then projected onto the line from the centre to the point centre +
        /// (x, −y) of that result.
        /// </summary>
        public void New_MoveArcPoint(PointH curPT)
        {
            m_CurWall.New_CalCenter();
            PointH YYF_Center = m_CurWall.N_Center;
            //第二个点和圆心坐标
            PointF test_point = CalTool.Cal_LineCenterPoint((PointF)m_CurWall.getStartpoint(), (PointF)m_CurWall.getEndpoint(), 500);
            PointH Second_point = new PointH(m_CurWall.N_Center.X + test_point.X, m_CurWall.N_Center.Y - test_point.Y);

            PointH MovttoArcPoint = CalTool.GetClosePt(YYF_Center, Second_point, curPT, true);
            double distances = CalTool.GetLineLength(MovttoArcPoint, YYF_Center);
            // The arc point only moves when the projected point is at least 290 from the centre. A
            // projection 250 away leaves the arc unchanged; one 300 away bends the arc through it
            // and recalculates house data, dimensions and the shown arc point. The redraw happens
            // in both cases.
            if (distances >= 290)
            {
                m_CurWall.New_CalThisIsArc(MovttoArcPoint);
                //房间数据也需要重算、
                New_ReCalAllData(m_scene.getcurhouse());
                //新增计算圆变化后的数据.
                m_CurWall.New_CalWallDim(true);
                m_CurWall.New_SetShowDim(true, false);
                m_scene.YYF_AddShowGrandPoints(new List<PointH>() { m_CurWall.N_ArcPoint });
            }
            redraw();
        }
    }
     
}
