/*
 * Turns drawn walls into rooms and keeps rooms, areas, joint signs and dimension labels in step
 * with the walls of the current house in m_scene. Room finding rests on findroomwalls and its
 * recursive helper FindPtShareWall, which collect every chain of walls linking one point to
 * another. New_RoomCheck, New_BuDiMian and New_ReCalAllRooms each give it a wall chain and
 * candidate walls, then keep or drop the loops it returns by testing wall midpoints against room
 * outlines held in GDI+ regions. New_KeyDown sends typed keys to the current wall m_CurWall and
 * the create state m_CreateState shared with the rest of the class, and arrow keys reach
 * KeyMoveWall. Old wall records are imported one wall at a time before rooms are rebuilt;
 * N_SetSign, SetSign and YYF_GetWallByPoint mark how wall ends meet lower walls, and
 * Set_AloneWall_Dim reuses five TextLine fields made by NewTextLine to measure from an alone wall
 * to the surrounding floor outline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ScenseBase;
using CXML_XMLHelper;
using CYNENORWindow;
using CYNENORBalcony;
using CYNENORTextLine;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ElteRel
{
    public partial class WallOperate : BaseOperate
    {
        #region 墙形成房间 New

        /// <summary>
        /// 新建墙形成房间
        /// </summary>
        /// <param name="lists">当前墙列表结果</param>
        public void New_RoomCheck(List<Wall> lists)
        {
            // Handles a newly drawn chain of walls, where lists[0] starts the chain and the last
            // wall ends it. An empty list returns at once, which also keeps the lists[0] reads
            // below from throwing. The first phase splits an existing room that holds the whole
            // chain; only when no room does is the chain treated as a new outline in the second
            // phase.
            if (lists.Count < 1) return;

            // The list holds DrawObject items; the foreach below casts each one to Room.
            List<DrawObject> roomlist = m_scene.getcurhouse().getRoomList();
            #region 监测改墙是否在某个底面中，如果是，先行删除该房间
            foreach (Room optroom in roomlist)
            {
                List<PointH> roompts = optroom.getgroundpts();
                GraphicsPath grp = new GraphicsPath();
                PointF[] pts = new PointF[roompts.Count];
                // A room with fewer than two ground points gives no outline to test and is
                // skipped.
                if (!(pts.Length > 1)) continue;
                for (int i = 0; i < pts.Length; i++)
                {
                    pts[i] = (PointF)roompts[i];
                }
                // The ground points form an open polyline; the Region fills it as a closed figure,
                // so the edge from the last point back to the first counts as part of the outline.
                grp.AddLines(pts);
                var region = new Region(grp);
                bool isAll = true;
                // The room is a split candidate only if every new wall's midpoint lies inside it;
                // one midpoint outside stops the test.
                foreach (var wall in lists)
                {
                    var loopwall = wall;
                    var wallStart = loopwall.getStartpoint();
                    var wallEnd = loopwall.getEndpoint();
                    // Midpoint of the wall, e.g. a wall from (0,0) to (100,40) is tested at
                    // (50,20).
                    var center = new PointH((wallStart.X + wallEnd.X) / 2, (wallStart.Y + wallEnd.Y) / 2);
                    if (!region.IsVisible((PointF)center))
                    {
                        isAll = false;
                        break;
                    }
                }

                // Both GDI+ objects are freed before the continue below, so each room tested
                // releases its handles.
                region.Dispose();
                grp.Dispose();
                if (!isAll) continue;
                // Paths are sought through this room's own walls from the chain's start back to
                // its end; each result is the chain plus one closing path.
                var start1 = lists[0].getStartpoint();
                var end1 = lists[lists.Count - 1].getEndpoint();
                var otherwall = optroom.getwalls();
                List<List<Wall>> lwall = findroomwalls(start1, end1, lists, otherwall);
                // With fewer than two closing paths the chain does not cut the room into two
                // loops, so New_BuDiMian reworks the area around the last wall instead.
                if (lwall.Count < 2)
                {
                    New_BuDiMian(lists.Last());
                }
                else
                {
                    // The old room leaves the room list and its ground leaves the scene before the
                    // pieces are added, so the split area is not covered twice.
                    m_scene.getcurhouse().getRoomList().Remove(optroom);
                    m_scene.getcurhouse().delObject(optroom.getground());
                    foreach (List<Wall> un in lwall)
                    {
                        List<Wall> loopwallist = un;
                        // Loops of three or more walls become rooms, as elsewhere.
                        if (loopwallist.Count > 2)
                        {
                            Room room = new Room(m_scene, "房间");
                            room.SetWalls(loopwallist, null);//默认物业资料
                            m_scene.getcurhouse().AddRoom(room);
                        }
                    }
                }

                // Only the first room holding the whole chain is handled; the second phase is
                // skipped once it has been.
                return;
            }
            #endregion

            // Second phase: the chain lies in no existing room.
            var start = lists[0].getStartpoint();
            var end = lists[lists.Count - 1].getEndpoint();
            // A chain that ends where it starts is already a loop; it needs at least three walls
            // to become a room.
            if (start == end)
            {
                if (lists.Count < 3) return;
                Room room = new Room(m_scene, "房间");
                room.SetWalls(lists, null);//默认物业资料
                m_scene.getcurhouse().AddRoom(room);
            }
            else
            {
                // An open chain is closed through the other walls of the scene; every path from
                // its start to its end gives a candidate loop.
                var allwalllist = m_scene.getNoSelfWallList(lists);
                //从起点到终点
                List<List<Wall>> lwall = findroomwalls(start, end, lists, allwalllist);
                // With no closing path the area goes to New_BuDiMian; the loop below then does
                // nothing, since lwall is empty.
                if (lwall.Count == 0)
                {
                    New_BuDiMian(lists.Last());
                }

                // Candidates are tried in the order found. Each is added as a room, then removed
                // again if any wall of another candidate, not shared with it, has its midpoint
                // inside its ground. The first candidate enclosing no such wall is kept and the
                // search stops; e.g. of an outer and an inner loop, the outer one holds the inner
                // walls and is removed, while the inner one stays.
                foreach (List<Wall> un in lwall)
                {
                    List<Wall> loopwallist = un;
                    Room room = new Room(m_scene, "房间");
                    room.SetWalls(loopwallist, null);//默认物业资料
                    m_scene.getcurhouse().AddRoom(room);

                    #region 判断视线内是否有在此底面外部的其他墙存在，如果有，则删除此面

                    List<PointH> roompts = room.getgroundpts();
                    GraphicsPath grp = new GraphicsPath();
                    PointF[] pts = new PointF[roompts.Count];
                    for (int i = 0; i < pts.Length; i++)
                    {
                        pts[i] = (PointF)roompts[i];
                    }
                    grp.AddLines(pts);
                    var region = new Region(grp);
                    bool isAll = true;
                    foreach (var loop in lwall)
                    {
                        // Compares list references, so only the candidate itself is skipped.
                        if (un == loop) continue;

                        foreach (var wall in loop)
                        {
                            var loopwall = wall;
                            // Shared walls lie on this room's own boundary and are not counted as
                            // inside.
                            if (loopwallist.Contains(loopwall)) continue;

                            var start1 = loopwall.getStartpoint();
                            var end1 = loopwall.getEndpoint();
                            var center = new PointH((start1.X + end1.X) / 2, (start1.Y + end1.Y) / 2);
                            if (!region.IsVisible((PointF)center)) continue;
                            isAll = false;
                            break;
                        }

                        if (!isAll) break;
                    }
                    region.Dispose();
                    grp.Dispose();
                    // Rejected: both the room entry and its ground are removed again.
                    if (!isAll)
                    {
                        m_scene.getcurhouse().getRoomList().Remove(room);
                        m_scene.getcurhouse().delObject(room.getground());
                    }
                    else
                    {
                        break;
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// 重新计算所有房间
        /// </summary>
        public void New_ReCalAllRooms()
        {
            // Rebuilds rooms from every wall of the scene in three steps: gather candidate loops
            // through each wall, drop loops that repeat or enclose a room already gathered, then
            // keep only candidates whose outline holds no other loop wall, giving them grounds and
            // adding them to the house.
            List<Wall> wallList = m_scene.getWallList();
            List<Wall> combineWalls = new List<Wall>();

            List<Room> newRoomList = new List<Room>();

            foreach (var wall in wallList)
            {
                var start = wall.getStartpoint();
                var end = wall.getEndpoint();
                // The wall is both the seed chain and part of the candidate set; as the first wall
                // to skip it is not walked at the first step.
                List<List<Wall>> lwall = findroomwalls(start, end, new List<Wall> { wall }, wallList);
                // Keeps at most five loops per wall, the smallest by wall count, and only loops of
                // three or more walls.
                var loopwalllist = lwall.OrderBy(x => x.Count).Where(x => x.Count > 2).Take(5);
                foreach (var loopwall in loopwalllist)
                {
                    if (loopwall != null && loopwall.Count > 2)
                    {
                        // Records walls that lie on at least one loop; a wall may be added once
                        // per loop, which the Contains tests below tolerate.
                        combineWalls.Add(wall);
                        var isExist = false;
                        foreach (var room in newRoomList)
                        {
                            var wallexist = room.getwalls();
                            // A loop counts as existing when every wall of a gathered room is in
                            // it, so an identical loop and a larger loop around that room are both
                            // skipped; e.g. a room of walls a,b,c,d makes the loop a,b,c,d,e,f
                            // count as existing.
                            isExist = wallexist.All(x => loopwall.Contains(x));
                            if (isExist) break;
                        }

                        if (!isExist)
                        {
                            Room room = new Room(m_scene, "房间");
                            // No ground is built yet; only the rooms that survive get SetGround
                            // below.
                            room.SetWallsNotSetGround(loopwall);//默认物业资料
                            newRoomList.Add(room);
                        }
                    }
                }
            }

            // Collects the rooms that pass the test below; these are the ones given a ground and
            // added to the house.
            var deleteRoom = new List<Room>();
            foreach (var room in newRoomList)
            {
                bool isDelete = false;
                // Region built by CalTool.GetPointsRegion from the room's m_GroundCenterPoint
                // points.
                var region = CalTool.GetPointsRegion(room.m_GroundCenterPoint);
                foreach (var loopdata in combineWalls)
                {
                    if (room.getwalls().Contains(loopdata)) continue;
                    var center2 = CalTool.GetPointCenter(loopdata.getStartpoint(), loopdata.getEndpoint());
                    // A loop wall outside this room whose midpoint falls inside its region means
                    // the room encloses other walls, so it is not kept.
                    if (region.IsVisible((PointF)center2))
                    {
                        isDelete = true;
                        break;
                    }
                }

                if (!isDelete)
                {
                    deleteRoom.Add(room);
                }
            }

            foreach (var room in deleteRoom)
            {
                // The ground is set before AddRoom, after all candidates have been filtered.
                room.SetGround();
                m_scene.getcurhouse().AddRoom(room);
            }
        }

        /// <summary>
        /// 计算不滴面：
        /// 定义：绘制墙后，没有任何墙存在。
        /// </summary>
        /// <param name="optwall"></param>
        public void New_BuDiMian(Wall optwall)
        {
            // Reworks the area around one wall. A zero-length wall gives no direction to search
            // from and is ignored.
            var linelen = CalTool.GetLineLength(optwall.getStartpoint(), optwall.getEndpoint());
            if (linelen == 0) return;

            var start = optwall.getStartpoint();
            var end = optwall.getEndpoint();
            var loopWall = new List<Wall>() { optwall };

            var pts1 = optwall.getStartpoint();
            var pts2 = optwall.getEndpoint();
            PointH pts = CalTool.GetPointCenter(pts1, pts2);
            Room room = new Room(m_scene, "房间");
            // Tests whether the wall's midpoint lies in a room of the house; room is passed by
            // ref, and when the test succeeds that room's points and walls are used below.
            bool IsInHouse = m_scene.getcurhouse().YYF_CalIsRoomIn(pts, ref room);

            if (IsInHouse)
            {
                // Inside a room: its outline points and walls are used, plus every house wall
                // whose midpoint lies inside that outline, so walls already drawn inside the room
                // join the search.
                var roompts = room.YYF_GetRoomIn_Point();
                var loopwalllist = room.getwalls();

                #region 从周围找到相关墙，然后重新判断当前区域

                List<Wall> search = m_scene.getcurhouse().getWallList(true);

                foreach (var loopsearch in search)
                {
                    var loopcenter = CalTool.GetPointCenter(loopsearch.getStartpoint(), loopsearch.getEndpoint());
                    var istrue = CalTool.TestPointInGraph(roompts, loopcenter);
                    if (istrue)
                    {
                        if (!loopwalllist.Contains(loopsearch)) loopwalllist.Add(loopsearch);
                    }
                }
                #endregion

                // Loops are searched from the wall's start to its end through these walls, seeded
                // with the wall itself.
                List<List<Wall>> untulist = findroomwalls(start, end, loopWall, loopwalllist);

                foreach (List<Wall> un in untulist)
                {
                    // The old room is removed only when at least one loop was found; List.Remove
                    // on later passes finds nothing and returns false.
                    m_scene.getcurhouse().getRoomList().Remove(room);
                    m_scene.getcurhouse().delObject(room.getground());
                    List<Wall> loopwallist = un;
                    // As in the split above, loops of three or more walls become rooms.
                    if (loopwallist.Count > 2)
                    {
                        Room newroom = new Room(m_scene, "房间");
                        newroom.SetWalls(loopwallist, null);//默认物业资料
                        m_scene.getcurhouse().AddRoom(newroom);
                    }
                }
            }
            else
            {
                // Outside any room, only the smallest loop through the other walls is taken;
                // FirstOrDefault gives null when there is none.
                var wall1 = m_scene.getNoSelfWallList(loopWall);
                var find = findroomwalls(start, end, loopWall, wall1).OrderBy(x => x.Count).FirstOrDefault();
                if (find != null && find.Count > 2)
                {
                    Room room1 = new Room(m_scene, "房间");
                    room1.SetWalls(find, null);//默认物业资料                                         
                    m_scene.getcurhouse().AddRoom(room1);
                }
            }
        }

        /// <summary>
        /// 从起点找到终点、周边墙的关系：
        /// 定义：肯定相交。
        /// </summary>
        /// <param name="startpt"></param>
        /// <param name="endpt"></param>
        /// <param name="listwalls"></param>
        public List<List<Wall>> findroomwalls(PointH startpt, PointH endpt, List<Wall> listwalls,
            List<Wall> otherwalls)
        {
            // Collects every chain of walls from startpt to endpt; each result is a copy of
            // listwalls followed by the walls of one path. listwalls must not be empty, since
            // listwalls[0] is read as the first wall to skip. Example with square walls a
            // (0,0)-(1,0), b (1,0)-(1,1), c (1,1)-(0,1), d (0,1)-(0,0), seed [a] from (0,0) to
            // (1,0): d leads to (0,1), c to (1,1), and b reaches (1,0), giving [a,d,c,b].
            List<List<Wall>> resultList = new List<List<Wall>>();
            List<PointH> alreadypt = new List<PointH>();
            // Only the start point is ever in the visited list; the recursion passes it on without
            // adding to it, so paths cannot return to the start but may pass a middle point twice.
            alreadypt.Add(startpt);
            FindPtShareWall(startpt, endpt, listwalls, otherwalls, alreadypt, listwalls[0], ref resultList);

            return resultList;
        }

        /// <summary>
        /// 找到相交链接的墙，即到达终点
        /// </summary>
        public bool FindPtShareWall(PointH startpt, PointH endpt, List<Wall> listwalls, List<Wall> otherwalls, List<PointH> pts, Wall exceptwall, ref List<List<Wall>> outwalls)
        {
            // Depth-first step from startpt toward endpt, trying each wall that touches the
            // current point in list order. The end-point branch records a path without returning,
            // and the recursive branch returns only what a deeper call returned, so every call
            // ends in false and all paths reaching endpt are collected, not just the first.
            foreach (var untuWall in otherwalls)
            {
                if (untuWall == exceptwall) continue;

                if (untuWall.getStartpoint() == startpt || untuWall.getEndpoint() == startpt)
                {
                    // The null check ends the whole scan at this node. A wall that reaches a
                    // visited point is only skipped, so its remaining siblings are still searched.
                    if (untuWall.GetOtherPoint(startpt) == null) return false;
                    if (pts.Contains(untuWall.GetOtherPoint(startpt))) continue;//简单的说就是不包含已经存在的点
                    // The wall closes the path: a new list of the walls so far plus this wall is
                    // stored.
                    if (untuWall.GetOtherPoint(startpt) == endpt)
                    {
                        List<Wall> lwall = new List<Wall>();
                        foreach (Wall ww2 in listwalls)
                        {
                            lwall.Add(ww2);
                        }
                        lwall.Add(untuWall);
                        outwalls.Add(lwall);//添加一个有正确房间结果的房间，但是还是会循环下去//已经保存了一个结果，后面如果还有可能也是结果
                    }
                    else
                    {
                        // A fresh copy per branch, so sibling branches neither share nor change
                        // each other's path.
                        List<Wall> lwall = new List<Wall>();
                        foreach (Wall ww3 in listwalls)
                        {
                            lwall.Add(ww3);
                        }
                        lwall.Add(untuWall);
                        // The walls left for deeper calls exclude the one just used, so no wall
                        // appears twice in a path and the search ends when walls run out.
                        List<Wall> lrestWalls = new List<Wall>();
                        foreach (Wall wsusp1 in otherwalls)
                        {

                            if (wsusp1 == untuWall) continue;
                            lrestWalls.Add(wsusp1);
                        }
                        // Continues from the wall's far end with the shorter wall list.
                        bool findEnd = FindPtShareWall(untuWall.GetOtherPoint(startpt), endpt, lwall, lrestWalls, pts,
                                                       untuWall, ref outwalls);//继续从这个墙的另一个端点再次寻找
                        if (!findEnd) continue;//如果没有寻找到房间，则继续寻找下去，直到又找到一个符合的墙
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 修改过墙自动适应地面形状 New
        /// </summary>
        public void linkwallstoground()
        {
        }

        #region 过程方法

        public override void New_KeyDown(string keydown)
        {
            // Key names are compared in lower case. Any key name that parses as an int, e.g. "5",
            // opens the length box of the current wall.
            keydown = keydown.ToLower();
            //判断是不是数字
            int digit;
            if (int.TryParse(keydown, out digit))
            {
                if (m_CurWall != null && m_CurWall.m_textline != null)
                {
                    var showTxt = m_CurWall.m_textline.showtxt.Visible;
                    // Only when the box is hidden; once it is shown and focused, later digits go
                    // to the box itself.
                    if (!showTxt)
                    {
                        #region 从键盘输入从墙

                        m_CurWall.VALLELIAMouseClickWallOperate = this;
                        m_CurWall.N_TextBoxIsUp = 2;
                        m_CurWall.New_SetShowDim(true, true);
                        m_CurWall.m_textline.New_TxtBox_ShowMyContext = true;
                        // The pressed digit becomes the box's starting text before it gets focus.
                        m_CurWall.m_textline.New_TxtBoxContext = keydown;
                        redraw();
                        m_CurWall.m_textline.showtxt.Focus();

                        #endregion
                    }
                }
            }
            else if (keydown == "escape")
            {
                // Escape always clears the guide lines and the first point, but only finishes
                // drawing when a wall is being created.
                m_scene.XLine = 0;
                m_scene.YLine = 0;

                m_scene.YF_AddFirstPoint = null;
                if (m_CreateState != WALL_CREATE_STATE.WALL_CREATE_NEXT && m_CreateState != WALL_CREATE_STATE.WALL_CREATE_FIRST) return;

                //绘制已完成则清空辅助线
                //如果是第二步需要绘制连接线
                if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT)
                {
                    // While the next wall is being drawn, the current wall's start point is passed
                    // to PointWallreCal before the wall is dropped.
                    PointH lastpoint = m_CurWall.getStartpoint();
                    PointWallreCal(lastpoint);
                }

                if (m_CurWall != null)
                {
                    if (m_CurWall.m_textline != null)
                    {
                        m_CurWall.m_textline.showtxt.Visible = false;
                        m_CurWall.m_textline.m_IsAddTxtLine = false;
                    }
                    m_CurWall = null;
                }
                // The state is set to finished before FinishCreate and the redraw.
                m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                m_scene.New_SetAngle(false);
                FinishCreate();
                redraw();
            }
            else if (keydown == "space")
            {
                // Space shows and focuses the angle box with its text selected and the input
                // method turned off.
                m_scene.New_ShowAng_IsShowTxt = true;
                m_scene.New_ShowAng_TxtBox.ImeMode = ImeMode.Disable;
                m_scene.New_ShowAng_TxtBox.Focus();
                m_scene.New_ShowAng_TxtBox.SelectAll();
                m_scene.draw();
            }
            else if (keydown == "up")
            {
                // Arrow keys move the current wall one unit from its centre; e.g. "left" moves a
                // centre at (10,20) to (9,20), and "up" subtracts one from Y.
                if (m_CurWall == null) return;
                m_scene.YYF_AddShowGrandPoints(null);
                var centerpoint = m_CurWall.New_CalCenter();
                var pt = new PointH(centerpoint.X, centerpoint.Y - 1);
                KeyMoveWall(m_CurWall, centerpoint, pt);
            }
            else if (keydown == "down")
            {
                if (m_CurWall == null) return;
                m_scene.YYF_AddShowGrandPoints(null);
                var centerpoint = m_CurWall.New_CalCenter();
                var pt = new PointH(centerpoint.X, centerpoint.Y + 1);
                KeyMoveWall(m_CurWall, centerpoint, pt);
            }
            else if (keydown == "left")
            {
                if (m_CurWall == null) return;
                m_scene.YYF_AddShowGrandPoints(null);
                var centerpoint = m_CurWall.New_CalCenter();
                var pt = new PointH(centerpoint.X - 1, centerpoint.Y);
                KeyMoveWall(m_CurWall, centerpoint, pt);
            }
            else if (keydown == "right")
            {
                if (m_CurWall == null) return;
                m_scene.YYF_AddShowGrandPoints(null);
                var centerpoint = m_CurWall.New_CalCenter();
                var pt = new PointH(centerpoint.X + 1, centerpoint.Y);
                KeyMoveWall(m_CurWall, centerpoint, pt);
            }

        }

        public void KeyMoveWall(Wall curwall, PointH oldPT, PointH newPT)
        {
            // Moves are ignored while the next wall or the first point of an alone wall is being
            // drawn.
            if (m_CreateState == WALL_CREATE_STATE.WALL_CREATE_NEXT ||
                m_CreateState == WALL_CREATE_STATE.Wall_Create_AloneWall_First) return;

            // General walls are moved and have their dimensions refreshed; alone walls use their
            // own move; other wall types only get the refocus and redraw below.
            if (m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_GENERAL)
            {
                VALLELIA_NewWallMove(oldPT, newPT, m_CurWall);
                SetDim(m_CurWall, false);
            }
            else if (m_CurWall.N_WallType == WallType.CYNENOR_WALLTYPE_ALONEWALL)
            {
                YYF_NewWallMove_AloneWall(oldPT, newPT, m_CurWall);
            }

            m_scene.m_drawpanel.Focus();
            m_scene.draw();
        }

        /// <summary>
        /// 重计算面积
        /// </summary>
        public void New_ReCallAreals()
        {
            // Sums the ground area of every room that has a ground. m_Areal gets the raw sum and
            // N_HouseArea the sum rounded to two places, e.g. 12.5 and 8.123 give 20.623 and
            // 20.62. With no current house nothing changes.
            if (m_scene.getcurhouse() != null)
            {
                float areaSum = 0;
                House tempH = m_scene.getcurhouse();
                List<DrawObject> listroom = tempH.getRoomList();
                foreach (Room temprro in listroom)
                {
                    if (temprro.getground() != null)
                    {
                        areaSum += temprro.getground().areal;
                    }
                }
                m_scene.m_Areal = areaSum;
                m_scene.N_Paramets.N_HouseArea = (float)Math.Round(areaSum, 2);
            }



        }

        #endregion

        #region 过程方法2

        /// <summary>
        /// 识别旧的墙体类
        /// </summary>
        /// <param name="oldwall"></param>
        public void New_ReadOldFile(List<OldWallDT> oldwall)
        {
            // Each old record is drawn as a wall first; ReCalAll then runs, and only after that
            // are rooms rebuilt from the walls.
            if (oldwall == null || oldwall.Count < 0) return;
            foreach (var wall in oldwall)
            {
                YYF_DrawWall(wall);
            }
            ReCalAll();
            New_ReCalAllRooms();
        }

        /// <summary>
        /// 旧版墙体
        /// </summary>
        /// <param name="item"></param>
        public void YYF_DrawWall(OldWallDT item)
        {
            // Old points are converted to PointH and rounded by CalTool.PointH_Round with zero
            // digits.
            PointH pts1 = CalTool.PointFToPointH(item.StartPT);
            PointH pte1 = CalTool.PointFToPointH(item.EndtPT);
            PointH pts = CalTool.PointH_Round(pts1, 0);
            PointH pte = CalTool.PointH_Round(pte1, 0);

            // Each rounded end goes through YYF_CenterCatchPoint with twice the wall width, e.g.
            // 24 for a width of 12.
            var start2 = YYF_CenterCatchPoint(pts, item.WallWidth * 2);
            var end2 = YYF_CenterCatchPoint(pte, item.WallWidth * 2);

            Wall wall = NewWall();
            wall.N_Cx2dName = item.ClassName;//必须先关联2DDWG
            wall.wallwidth = item.WallWidth;
            wall.wallheight = item.WallHeight;
            wall.setstartPoint(start2);
            wall.setendPoint(end2);
            // Runs only after both endpoints are set.
            wall.Fill_Center_Wall();
            var linelen = CalTool.GetLineLength(wall.getStartpoint(), wall.getEndpoint());
            // A wall whose ends coincide after rounding and catching is not added.
            if (linelen > 0)
            {
                addWall(wall);
            }
        }

        public void N_SetSign(List<Wall> calWall)
        {
            // Resets each wall's sign fields and side flags, then recomputes them from the walls
            // meeting its ends. calWall contains the wall itself, so the lists found for its ends
            // include it.
            foreach (var wall in calWall)
            {
                wall.N_Sign_Shang = 0;
                wall.N_Sign_Xia = 0;
                wall.setLeftSide(false);
                wall.setRightSide(false);

                // YYF_GetWallByPoint also sets Y_StartOrEnd and Y_StarOrEnd_Point on every wall it
                // returns.
                var left = YYF_GetWallByPoint(wall.getStartpoint(), calWall);
                var right = YYF_GetWallByPoint(wall.getEndpoint(), calWall);
                // A count of one means only the wall itself touches that end, so that side is
                // marked free.
                if (left.Count == 1)
                {
                    wall.setLeftSide(true);
                }
                if (right.Count == 1)
                {
                    wall.setRightSide(true);
                }
                // The start call can only return 0, 1 or 3, and the end call 0, 2 or 4. Both calls
                // write the same sign fields, so the end call overwrites what the start call set;
                // when both ends matched the same side the field becomes 3, e.g. start 1 and end 2
                // set N_Sign_Shang to 3.
                var leftsign = SetSign(left, wall, true);
                var rightsign = SetSign(right, wall, false);
                if (leftsign != 0 && rightsign != 0)
                {
                    if ((leftsign == 1 && rightsign == 2) || (leftsign == 2 && rightsign == 1))
                    {
                        wall.N_Sign_Shang = 3;
                    }
                    if ((leftsign == 3 && rightsign == 4) || (leftsign == 4 && rightsign == 3))
                    {
                        wall.N_Sign_Xia = 3;
                    }
                }
            }
        }

        public int SetSign(List<Wall> allwall, Wall optwall, bool isStart)
        {
            // Picks the chosen end and its two side points: start1 and start2, or end1 and end2.
            PointH unPT_1, untuPt_2, untuCheck;

            if (isStart)
            {
                unPT_1 = optwall.getStartpoint();
                untuCheck = optwall.getstart1point();
                untuPt_2 = optwall.getstart2point();
            }
            else
            {
                unPT_1 = optwall.getEndpoint();
                untuCheck = optwall.getend1point();
                untuPt_2 = optwall.getend2point();
            }
            // Stays 0 when no lower wall meets this end with a matching side point.
            int isType = 0;//表示不存在墙体关联
            var wallheight = optwall.wallheight;
            foreach (var un in allwall)
            {
                if (optwall == un) continue;//如果是自己则不参与运算

                var loopheight = un.wallheight;
                // Only walls strictly lower than optwall count; equal heights are skipped.
                if (wallheight <= loopheight) continue;//如果本身的墙体高度低于改墙的高度，则不参与运算
                // A wall sharing the endpoint is compared by its side points at that same end; the
                // first such wall ends the scan through the break, whether or not its side points
                // match.
                if (un.getStartpoint() == unPT_1)
                {
                    var pt2 = un.getstart2point();
                    var pt3 = un.getstart1point();
                    if (untuPt_2 == pt2 || untuPt_2 == pt3)
                    {
                        if (isStart)
                        {
                            optwall.N_Sign_Shang = 1;
                            isType = 1;
                        }
                        else
                        {
                            optwall.N_Sign_Shang = 2;
                            isType = 2;
                        }
                    }
                    // If both side tests match, both fields are set and the second type, 3 or 4,
                    // is returned.
                    if (untuCheck == pt2 || untuCheck == pt3)
                    {
                        if (isStart)
                        {
                            optwall.N_Sign_Xia = 1;
                            isType = 3;
                        }
                        else
                        {
                            optwall.N_Sign_Xia = 2;
                            isType = 4;
                        }
                    }
                    break;
                }
                if (un.getEndpoint() == unPT_1)
                {
                    var pt2 = un.getend2point();
                    var pt3 = un.getend1point();
                    if (untuPt_2 == pt2 || untuPt_2 == pt3)
                    {
                        if (isStart)
                        {
                            optwall.N_Sign_Shang = 1;
                            isType = 1;
                        }
                        else
                        {
                            optwall.N_Sign_Shang = 2;
                            isType = 2;
                        }
                    }
                    if (untuCheck == pt3 || untuCheck == pt2)
                    {
                        if (isStart)
                        {
                            optwall.N_Sign_Xia = 1;
                            isType = 3;
                        }
                        else
                        {
                            optwall.N_Sign_Xia = 2;
                            isType = 4;
                        }
                    }
                    break;
                }
            }
            return isType;
        }

        public List<Wall> YYF_GetWallByPoint(PointH curpoint, List<Wall> allwall)
        {
            // Returns each wall with an end equal to curpoint, once even if it is listed twice.
            // Y_StartOrEnd records whether the match was at the start, and Y_StarOrEnd_Point holds
            // the opposite end. A wall whose two ends are equal matches at the start only.
            List<Wall> retWall = new List<Wall>();

            foreach (Wall item in allwall)
            {
                if (item.getStartpoint().Equals(curpoint))
                {
                    item.Y_StartOrEnd = true;
                    item.Y_StarOrEnd_Point = item.getEndpoint();
                    if (!retWall.Contains(item)) retWall.Add(item);
                }
                else if (item.getEndpoint().Equals(curpoint))
                {
                    item.Y_StartOrEnd = false;
                    item.Y_StarOrEnd_Point = item.getStartpoint();
                    if (!retWall.Contains(item)) retWall.Add(item);
                }
            }
            return retWall;
        }

        public override void New_ReSetOption()
        {
            // Resets only the create state; the current wall is left as it is.
            m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
        }

        public override void New_CalData(string methodName)
        {
            // Unknown method names do nothing. "CalSign" signs the house walls; "CalSplicSign"
            // signs the walls in m_scene.N_SplicWallData.
            if (methodName == "CalSign")
            {
                var allWall = m_scene.getcurhouse().getWallList(true);
                N_SetSign(allWall);
            }
            else if (methodName == "CalSplicSign")
            {
                var allWall = m_scene.N_SplicWallData;
                N_SetSign(allWall);
            }
        }

        public override void AddLock(bool isadd)
        {
            // With no current wall the lock call does nothing.
            if (m_CurWall != null)
            {
                m_CurWall.SetLock(isadd);
            }
        }

        #endregion

        public void Set_AloneWall_Dim(bool showtxt, Wall cursusp)
        {
            // Clears temporary scene objects and resets the text lines, then looks for the ground
            // outline containing the wall's centre. If one is found, four measurements run from
            // the start point, the midpoint of the second side, the end point and the midpoint of
            // the first side outward to that outline. The centre line along the wall is set up and
            // added in every case.
            m_scene.ResetTempObject();
            var center = cursusp.New_CalCenter();

            //找到包含该点的平面
            var allpts1 = new List<PointH>();
            NewTextLine();
            var isin = m_scene.getcurhouse().New_TestPointInGround(new PointF(center.X, center.Y), ref allpts1);
            if (isin)
            {
                // Repeats the first point so GetMinLength also tests the closing edge from the
                // last point back to the first.
                allpts1.Add(allpts1[0]);

                var rpt1 = CalTool.GetPointCenter(cursusp.getstart1point(), cursusp.getend1point());//SMI结束点
                var rpt2 = CalTool.GetPointCenter(cursusp.getstart2point(), cursusp.getend2point());//SMI移动点

                var pointList = new List<PointH>();
                pointList.Add(cursusp.getStartpoint());
                pointList.Add(rpt2);
                pointList.Add(cursusp.getEndpoint());
                pointList.Add(rpt1);

                var calpt = pointList[0].Clone();
                PointH crosspt = new PointH();
                // Stays 0 when no crossing is found, and New_AddText then hides that box.
                double minlen = 0.0;
                GetMinLength(allpts1, calpt, center, ref crosspt, ref minlen);
                New_AddText(textlen_1, showtxt, calpt, crosspt, minlen);
                // Removing the handler before adding it keeps one subscription per box however
                // often this runs.
                textlen_1.showtxt.KeyUp -= ReSetPostion_1;
                textlen_1.showtxt.KeyUp += ReSetPostion_1;


                var calpt1 = pointList[1].Clone();
                PointH crosspt1 = new PointH();
                double minlen1 = 0.0;
                GetMinLength(allpts1, calpt1, center, ref crosspt1, ref minlen1);
                New_AddText(textlen_2, showtxt, calpt1, crosspt1, minlen1);
                textlen_2.showtxt.KeyUp -= ReSetPostion_2;
                textlen_2.showtxt.KeyUp += ReSetPostion_2;


                var calpt2 = pointList[2].Clone();
                PointH crosspt2 = new PointH();
                double minlen2 = 0.0;
                GetMinLength(allpts1, calpt2, center, ref crosspt2, ref minlen2);
                New_AddText(textlen_3, showtxt, calpt2, crosspt2, minlen2);
                textlen_3.showtxt.KeyUp -= ReSetPostion_3;
                textlen_3.showtxt.KeyUp += ReSetPostion_3;


                var calpt3 = pointList[3].Clone();
                PointH crosspt3 = new PointH();
                double minlen3 = 0.0;
                GetMinLength(allpts1, calpt3, center, ref crosspt3, ref minlen3);
                New_AddText(textlen_4, showtxt, calpt3, crosspt3, minlen3);
                textlen_4.showtxt.KeyUp -= ReSetPostion_4;
                textlen_4.showtxt.KeyUp += ReSetPostion_4;

            }

            if (showtxt)
            {
                textlen_center.m_IsAddTxtLine = false;
            }
            else
            {
                textlen_center.m_IsAddTxtLine = false;
            }
            // The centre line spans the wall from start to end, with its label at the wall's
            // centre.
            textlen_center.startPt = cursusp.getStartpoint();
            textlen_center.endPt = cursusp.getEndpoint();
            textlen_center.positionPt = center;
            textlen_center.DimSetting();
            m_scene.AddTempObject(textlen_center);
        }

        private void New_AddText(TextLine optline, bool showtxt, PointH pt, PointH ptCross, double ptLen)
        {
            // A zero length means GetMinLength found no crossing, so the box is hidden and nothing
            // is added.
            if (ptLen != 0)
            {
                optline.startPt = pt.Clone();
                optline.endPt = ptCross.Clone();
                // The label sits halfway between the measured point and the crossing.
                optline.positionPt = CalTool.GetPointCenter(pt, ptCross);
                optline.DimSetting();

                if (showtxt)
                {
                    optline.m_IsAddTxtLine = true;
                }
                else
                {
                    optline.m_IsAddTxtLine = false;
                }
                m_scene.AddTempObject(optline);
            }
            else
            {
                optline.showtxt.Visible = false;
            }
        }

        public void NewTextLine()
        {
            // Creates each of the five text lines once and then reuses them; every call hides them
            // all and clears their m_IsAddTxtLine flags.
            if (textlen_1 == null)
            {
                textlen_1 = new TextLine(m_scene, "textlen1");
            }
            if (textlen_2 == null)
            {
                textlen_2 = new TextLine(m_scene, "textlen2");
            }
            if (textlen_3 == null)
            {
                textlen_3 = new TextLine(m_scene, "textlen3");
            }
            if (textlen_4 == null)
            {
                textlen_4 = new TextLine(m_scene, "textlen4");
            }
            if (textlen_center == null)
            {
                textlen_center = new TextLine(m_scene, "textlen_center");
            }

            textlen_1.m_IsAddTxtLine = false;
            textlen_2.m_IsAddTxtLine = false;
            textlen_3.m_IsAddTxtLine = false;
            textlen_4.m_IsAddTxtLine = false;
            textlen_center.m_IsAddTxtLine = false;

            textlen_1.showtxt.Visible = false;
            textlen_2.showtxt.Visible = false;
            textlen_3.showtxt.Visible = false;
            textlen_4.showtxt.Visible = false;
            textlen_center.showtxt.Visible = false;
        }

        /// <summary>
        /// 获得面积的最小值（点与废墙顶点连线长度）
        /// </summary>
        /// <param name="roompts">所在面的loop</param>
        /// <param name="needcalpt">要计算的点</param>
        /// <param name="center">鼠标点</param>
        public void GetMinLength(List<PointH> roompts, PointH needcalpt, PointH center, ref PointH XPoint, ref double minlen)
        {
            // Finds where the ray from center through needcalpt meets the closed outline roompts
            // and returns the nearest such crossing in XPoint, with its distance in minlen. A
            // point outside the outline returns at once, leaving both ref values as they were
            // passed.
            bool isContainPtin = CalTool.TestPointInGraph(roompts, needcalpt);
            if (!isContainPtin)
            {
                return;
            }

            // Direction of needcalpt from center; X is rounded to whole units and Y to two places.
            var xx1 = Math.Round(needcalpt.X - center.X);
            var yy1 = Math.Round(needcalpt.Y - center.Y, 2);//注意二个点的比例尺比较，由于比例尺的改变会导致线交点的位置求取出现异议

            double len = -1;
            PointH tempcross = new PointH();
            // Each edge from roompts[i] to roompts[i+1] is tested against the line through
            // needcalpt and center.
            for (int i = 0; i < roompts.Count - 1; i++)
            {
                bool isCross = CalTool.Get2LineCrossPt(roompts[i], roompts[i + 1], needcalpt, center, true, ref tempcross);
                if (isCross)
                {
                    float x1 = tempcross.X - center.X;
                    float y1 = tempcross.Y - center.Y;

                    // A crossing is kept only on the same side of center as needcalpt. E.g. center
                    // (0,0) and needcalpt (10,0) give xx1 10 and yy1 0, so a crossing at (50,0)
                    // passes the second test and one at (-30,0) fails all three.
                    if ((xx1 == 0 && (yy1 > 0) == (y1 > 0)) || (yy1 == 0 && (xx1 > 0) == (x1 > 0)) ||
                        ((x1 > 0) == (xx1 > 0) && (y1 > 0) == (yy1 > 0)))
                    {

                        float pp = 100;
                        // Only crossings for which CalTool.GetClosePt sets pp to 0 are used; pp
                        // starts at 100.
                        CalTool.GetClosePt(roompts[i], roompts[i + 1], tempcross, false, ref pp);

                        if (pp == 0)
                        {
                            var templen1 = CalTool.GetLineLength(tempcross, needcalpt);
                            // A len of -1 means no crossing has been taken yet, so the first one
                            // is always stored; later ones replace it only when closer to
                            // needcalpt.
                            if (templen1 < len || len == -1)
                            {
                                len = templen1;
                                XPoint = tempcross.Clone();
                                minlen = len;
                            }
                        }
                    }
                }
            }
        }
    }
}
