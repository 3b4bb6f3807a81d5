/*
 * Models a room as an ordered loop of walls plus a floor Ground, and derives the floor's outline
 * from those walls. The set methods (LinkWallGround, SetWallsNotSetGround and SetWalls_Arc, the
 * last reached through SetWalls and YYF_SetWalls) start at the first given wall and keep taking
 * the next wall that shares an endpoint. This fills m_walls in walk order and m_GroundCenterPoint
 * with the centreline corners. The inner-outline methods then build a GDI+ region from those
 * corners and walk the walls again; at each wall end they keep the side point that lies inside the
 * region, producing m_GroundInPoint, which SetGround and SetWalls_Arc pass to the ground. The
 * point lists are shared fields, some helpers append to m_GroundInPoint as a side effect, and
 * several computations index the first wall, so walls must be set before any outline is computed.
 */
using System;
using System.Drawing;
using ScenseBase;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace ElteRel
{
    /// <summary>
    /// A room paints nothing of its own and cannot be hit at a point; its geometry lives in its
    /// walls and its ground, and Move forwards to them.
    /// </summary>
    public class Room : DrawObject
    {

        /// <summary>
        /// Builds a new room and points it at the house's counterparts of this room's ground and
        /// walls, not at the originals. Those counterparts must already be registered in the house
        /// before rooms are cloned. Walls are added through AddWall in the current order, and no
        /// point list is recomputed for the clone.
        /// </summary>
        public override DrawObject clone()
        {
            Room nr = new Room(m_scene, m_name);
            base.CopyBase(nr);
            // This assigns the source room's m_House. The clone gets its house from its own
            // constructor, which reads the scene's current house.
            m_House = m_scene.getcurhouse();
            nr.RoomGround = (Ground)m_House.FindCloneByFater(m_Ground);
            nr.RoomGround.faterRoom = nr;
            Wall nw;
            foreach (Wall w in m_walls)
            {
                nw = (Wall)m_House.FindCloneByFater(w);
                nr.AddWall(nw);
            }

            return nr;
        }

        /// <summary>
        /// Ordered in walk order by the set methods, so consecutive entries share an endpoint;
        /// several methods treat index 0 as the start of the loop.
        /// </summary>
        List<Wall> m_walls = new List<Wall>();//墙集合
        /// <summary>
        /// Filled only by N_GetInRoomWalls, which appends without ever clearing, so it accumulates
        /// across calls.
        /// </summary>
        private List<Wall> N_OtherWalls = new List<Wall>();
        /// <summary>
        /// Centreline corners of the room in walk order, with no duplicates (AddPoint checks
        /// Equals). LinkWallGround may replace this list with the ground's own Points list.
        /// </summary>
        public List<PointH> m_GroundCenterPoint = new List<PointH>();//轮廓显示点集
        /// <summary>
        /// Inner outline: the wall side points that face into the room, plus the inner arc points
        /// of arc walls. It is rebuilt by New_CalRoomInPts(GraphicsPath), and getinregionPt also
        /// appends arc points to it.
        /// </summary>
        public List<PointH> m_GroundInPoint = new List<PointH>();//墙内点集合

        Ground m_Ground = null;//地面

        /// <summary>
        /// Corners plus the arc points of arc walls in walk order, so that a path drawn through
        /// them follows each arc; filled only by SetWalls_Arc.
        /// </summary>
        private List<PointH> n_pathPoint = new List<PointH>();
        private House m_House = null;

        /// <summary>
        /// The house is taken from the scene's current house at construction time, so a room
        /// created before a house switch stays bound to the earlier house.
        /// </summary>
        public Room(Scene sc, string name)
            : base(sc, name)
        {
            sethouse(sc.getcurhouse());
            base.ClassName = "room";
            base.settype(Object_Type.Room);
        }

        /// <summary>
        /// The finalizer takes the ground out of the house when the room is collected. It runs on
        /// the finalizer thread, so the removal is handed to the drawing panel's thread, which owns
        /// the house lists; once the panel is gone nothing is removed.
        /// </summary>
        ~Room()
        {
            if (m_Ground != null)
            {
                if (m_House != null && m_scene.m_drawpanel.IsHandleCreated)
                {
                    // Copying to locals lets the queued lambda capture only the ground and the
                    // house instead of this, so the room being finalized is not kept reachable by
                    // the delegate.
                    Ground ground = m_Ground;
                    House house = m_House;
                    try
                    {
                        m_scene.m_drawpanel.BeginInvoke((Action)(() => house.delObject(ground)));
                    }
                    catch (InvalidOperationException)
                    {
                        // The panel's handle went away since the check above.
                    }
                }
            }
        }

        public Ground RoomGround
        {
            get
            {
                return this.m_Ground;
            }

            set
            {
                this.m_Ground = value;
            }
        }

        /// <summary>
        /// Appends as given, with no walk, duplicate check or recomputation of the point lists;
        /// clone relies on this to keep the source order.
        /// </summary>
        public void AddWall(Wall w)
        {
            m_walls.Add(w);
        }

        public void YYF_InsertWall(Wall w)
        {
            // A copy is needed because SetWalls_Arc clears m_walls before reading its argument;
            // passing m_walls itself would leave an empty list to walk. The new wall goes last,
            // but the walk reorders the walls by shared endpoints.
            List<Wall> wals = new List<Wall>() ;
            this.m_walls.ForEach(x =>{
                wals.Add(x);
            });
            wals.Add(w);
            this.YYF_SetWalls(wals, this.m_Ground);
        }
        public List<Wall> getwalls()
        {
            return m_walls;
        }
        /// <summary>
        /// Distinct centreline endpoints of all walls, in wall order, with duplicates removed
        /// through List.Contains; for a closed square of four walls this yields its four corners.
        /// </summary>
        public List<PointH> YYF_GetwallsPoint()//获取所有的墙的点
        {
            List<PointH> pts = new List<PointH>();
            foreach (Wall w in m_walls)
            {
                PointH p1 = w.getStartpoint();
                PointH p2 = w.getEndpoint();
                if (!pts.Contains(p1))
                {
                    pts.Add(p1);
                }
                if (!pts.Contains(p2))
                {
                    pts.Add(p2);
                }
            }

            return pts;
        }

        public Ground getground()
        {
            return m_Ground;
        }

        public List<PointH> getgroundpts()
        {
            return m_GroundCenterPoint;
        }

        /// <summary>
        /// Works on whatever list is passed, not on the field of the same name, and adds a clone
        /// only when no equal point is already present.
        /// </summary>
        void AddPoint_IsArc(List<PointH> n_pathPoint, PointH pt)
        {
            if (!n_pathPoint.Contains(pt))
            {
                n_pathPoint.Add(pt.Clone());
            }
        }


        /// <summary>
        /// Keeps m_GroundCenterPoint free of duplicates, so a closed loop does not add its first
        /// corner again when the walk returns to it.
        /// </summary>
        void AddPoint(PointH pt)
        {
            if (!CheckInPoint(pt))
            {
                m_GroundCenterPoint.Add(pt.Clone());
            }
        }

        bool CheckInPoint(PointH pt)
        {
            foreach (PointH p in m_GroundCenterPoint)
            {
                if (p.Equals(pt))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With the error flag set to true, any call to this method is a compile error; the method
        /// stays only as a declaration.
        /// </summary>
        [Obsolete("",true)]
        public List<PointH> YYF_ResetRoomCenterPoint()
        {
            m_GroundCenterPoint.Clear();

            Wall OptWall = m_walls[0];
            Wall tempwall = null;
            m_GroundCenterPoint.Add(OptWall.getStartpoint());
            PointH findPoint = OptWall.getEndpoint();
            while (OptWall != null)
            {
                PointH NextPoint = null;
                tempwall = FindNextWall(findPoint, OptWall, m_walls, ref NextPoint);

                if (tempwall == null)
                {
                    break;
                }
                findPoint = NextPoint;

                m_GroundCenterPoint.Add(OptWall.getEndpoint());
                m_GroundCenterPoint.Add(NextPoint);

                OptWall = tempwall;
            }

            return m_GroundCenterPoint;
        }

        /// <summary>
        /// Computes the corners only when the list is empty and otherwise returns the cached list,
        /// so callers get stale corners until the list is cleared. For walls AB, BC, CD and DA: A
        /// is added, then BC is found from B (adding B and C), CD from C (C is a duplicate, D is
        /// added), DA from D (D and A are duplicates), and nothing is left from A, giving A, B, C,
        /// D. A room with no walls throws on m_walls[0].
        /// </summary>
        public List<PointH> YYF_GetRoomCenterPoint()
        {
            if (m_GroundCenterPoint.Count == 0)
            {
                Wall OptWall = m_walls[0];
                Wall tempwall = null;
                // The first wall is seeded as used so the walk cannot come back to it from its
                // end; the FindNextWall overload called below adds each wall it returns.
                List<Wall> walls_useed = new List<Wall>() { OptWall };
                AddPoint(OptWall.getStartpoint());
                PointH findPoint = OptWall.getEndpoint();
                while (OptWall != null)
                {
                    PointH NextPoint = null;
                    // The walk goes round this room's own walls, each wall once.
                    tempwall = FindNextWall(findPoint, OptWall, m_walls, ref NextPoint, walls_useed);

                    if (tempwall == null)
                    {
                        break;
                    }
                    findPoint = NextPoint;
                    AddPoint(OptWall.getEndpoint());
                    AddPoint(NextPoint);

                    OptWall = tempwall;
                }
            }

            return m_GroundCenterPoint;
        }

        /// <summary>
        /// The points go through Helper_DrawGraph.N_SetPointsIsArc and are closed into a
        /// GraphicsPath. New_CalRoomInPts then clears and refills m_GroundInPoint against that
        /// path, so the assignment stores the same list, and the path is disposed once the region
        /// has been built.
        /// </summary>
        public List<PointH> New_GetRoomIn_Point(List<PointH> points)
        {

            Helper_DrawGraph.N_SetPointsIsArc(points);
            GraphicsPath n_gpath = Helper_DrawGraph.N_GetClosePath(points);

            m_GroundInPoint = this.New_CalRoomInPts(n_gpath);
            n_gpath.Dispose();

            return m_GroundInPoint;
        }

        public List<PointH> GetRoomIn_Point()
        {
            return this.m_GroundInPoint;
        }

        /// <summary>
        /// Computes the inner points against the current corners. If none come out, the room is
        /// rebuilt from a copy of its own walls, which refreshes m_GroundCenterPoint, and the
        /// computation is retried once; a second empty result is returned as is.
        /// </summary>
        public List<PointH> YYF_GetRoomIn_Point()
        {
            List<PointH> FirstPoints = new List<PointH>();

            getUseAreaPts(m_GroundCenterPoint, FirstPoints, m_walls);
            if (FirstPoints.Count == 0)
            {
                // The copy exists for the same reason as in YYF_InsertWall: the set path clears
                // m_walls before walking its argument.
                List<Wall> wals = new List<Wall>();
                foreach (Wall w in m_walls)
                {
                    wals.Add(w);
                }
                YYF_SetWalls(wals,m_Ground);
                getUseAreaPts(m_GroundCenterPoint, FirstPoints, m_walls);
            }

            return FirstPoints;
        }

        /// <summary>
        /// Up to six points per wall, in this order: centre start, centre end, start1, end1,
        /// start2, end2; each is added only if no equal point is already in the list, so shared
        /// corners appear once.
        /// </summary>
        public List<PointH> YYF_GetAllwallsPoint()//获取所有的墙的点
        {
            List<PointH> pts = new List<PointH>();
            foreach (Wall w in m_walls)
            {
                PointH p1 = w.getStartpoint();
                PointH p1s1 = w.getstart1point();
                PointH p1s2 = w.getstart2point();
                PointH p2 = w.getEndpoint();
                PointH p2e1 = w.getend1point();
                PointH p2e2 = w.getend2point();
                if (!pts.Contains(p1))
                {
                    pts.Add(p1);
                }
                if (!pts.Contains(p2))
                {
                    pts.Add(p2);
                }
                if (!pts.Contains(p1s1))
                {
                    pts.Add(p1s1);
                }
                if (!pts.Contains(p2e1))
                {
                    pts.Add(p2e1);
                }
                if (!pts.Contains(p1s2))
                {
                    pts.Add(p1s2);
                }
                if (!pts.Contains(p2e2))
                {
                    pts.Add(p2e2);
                }
            }
            return pts;
        }

        #region 最基本逻辑片段



        /// <summary>
        /// The house is read by clone, getRoomsByWalls and getRoomsByWall; a null house makes both
        /// lookups return empty lists.
        /// </summary>
        public void sethouse(House house)
        {
            m_House = house;
        }

        public House getHouse()
        {
            return m_House;
        }

        /// <summary>
        /// 返回墙是否都属于本房间
        /// </summary>
        /// <param name="walls"></param>
        /// <returns></returns>
        public bool isWallsInroom(List<Wall> walls)
        {
            // Returns true for an empty list, because no wall fails the test.
            foreach (Wall w in walls)
            {
                if (!IsWallinRoom(w))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 返回墙集包含墙的房间
        /// </summary>
        /// <param name="walls"></param>
        /// <returns></returns>
        public List<Room> getRoomsByWalls(List<Wall> walls)
        {
            // Each entry of the house's room list is cast to Room by the foreach, so a non-Room
            // entry throws InvalidCastException. This room is included when it matches, and an
            // empty walls list matches every room.
            List<Room> rooms = new List<Room>();
            if (m_House != null)
            {
                List<DrawObject> allrooms = m_House.getRoomList();
                foreach (Room r in allrooms)
                {
                    if (r.isWallsInroom(walls))
                    {
                        rooms.Add(r);
                    }
                }
            }
            return rooms;
        }

        /// <summary>
        /// 返回墙包含墙的房间
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        public List<Room> getRoomsByWall(Wall wall)
        {
            // Every room of the house that owns the wall, this room included; the list is empty
            // when there is no house.
            List<Room> rooms = new List<Room>();
            if (m_House != null)
            {
                List<DrawObject> allrooms = m_House.getRoomList();
                foreach (Room r in allrooms)
                {
                    if (r.IsWallinRoom(wall))
                    {
                        rooms.Add(r);
                    }
                }
            }
            return rooms;
        }

        /// <summary>
        /// 判断墙是否是本房间的墙
        /// </summary>
        /// <param name="wall">墙</param>
        /// <returns></returns>
        public bool IsWallinRoom(Wall wall)
        {
            // Membership uses Wall.Equals, so a wall counts as in the room when any stored wall
            // compares equal to it.
            foreach (Wall w in m_walls)
            {
                if (w.Equals(wall))
                {
                    return true;
                }
            }

            return false;
        }


        bool isInWall(Wall wall, List<Wall> walls)
        {
            foreach (Wall w in walls)
            {
                if (w.Equals(wall))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first wall in walls that has an end equal (by ==) to pt and is not already
        /// in m_walls, and sets nextPoint to that wall's other end. Because the set methods append
        /// each found wall to m_walls, m_walls acts as the visited set for the walk. Returns null
        /// and leaves nextPoint untouched when nothing matches.
        /// </summary>
        Wall FindNextWall(PointH pt, Wall Cur, List<Wall> walls, ref PointH nextPoint)
        {
            Wall tempwall = null;
            foreach (Wall w in walls)
            {
                if (m_walls.Contains(w))
                {
                    continue;
                }

                if (w.getStartpoint() == pt)
                {
                    nextPoint = w.getEndpoint();
                    return w;
                }

                if (w.getEndpoint() == pt)
                {
                    nextPoint = w.getStartpoint();
                    return w;
                }
            }
            return tempwall;
        }
             

        /// <summary>
        /// Matches like the plain overload, excluding walls already in m_walls, but also sets arcPT
        /// to a clone of the found wall's arc point when it is an arc wall. For straight walls
        /// arcPT is left as it was, so the caller resets it to null before every call.
        /// </summary>
        Wall FindNextWall(PointH pt, Wall Cur, List<Wall> walls, ref PointH nextPoint, ref PointH arcPT)
        {
            Wall tempwall = null;
            foreach (Wall w in walls)
            {
                if (m_walls.Contains(w))
                {
                    continue;
                }

                if (w.getStartpoint() == pt)
                {
                    if (w.N_WallType == WallType.Wall_Arc)
                    {
                        arcPT = w.N_ArcPoint.Clone();
                    }

                    nextPoint = w.getEndpoint();
                    return w;
                }

                if (w.getEndpoint() == pt)
                {
                    if (w.N_WallType == WallType.Wall_Arc)
                    {
                        arcPT = w.N_ArcPoint.Clone();
                    }

                    nextPoint = w.getStartpoint();
                    return w;
                }
            }
            return tempwall;
        }

        /// <summary>
        /// The caller supplies the exclusion list, and this overload does not add to it; a caller
        /// that does not add the returned wall will get the same wall again on the next call from
        /// the same point.
        /// </summary>
        Wall FindNextWall(PointH OptPT, List<Wall> AllWall, List<Wall> NeedExcludeWall,ref PointH FindNextPT)
        {
            Wall tempwall = null;
            foreach (Wall w in AllWall)
            {
                if (NeedExcludeWall.Contains(w))
                {
                    continue;
                }

                if (w.getStartpoint() == OptPT)
                {
                    FindNextPT = w.getEndpoint();
                    return w;
                }

                if (w.getEndpoint() == OptPT)
                {
                    FindNextPT = w.getStartpoint();
                    return w;
                }
            }
            return tempwall;
        }

        /// <summary>
        /// Here findwall is the visited set: each returned wall is appended to it, so repeated
        /// calls walk the loop without revisiting a wall. The search runs over walls, whatever list
        /// the caller passes, and not over m_walls.
        /// </summary>
        Wall FindNextWall(PointH pt, Wall Cur, List<Wall> walls, ref PointH nextPoint,List<Wall> findwall)
        {
            Wall tempwall = null;
            foreach (Wall w in walls)
            {
                if (findwall.Contains(w))
                {
                    continue;
                }

                if (w.getStartpoint() == pt)
                {
                    if (!findwall.Contains(w))
                    {
                        findwall.Add(w);
                    }
                    nextPoint = w.getEndpoint();
                    return w;
                }

                if (w.getEndpoint() == pt)
                {
                    if (!findwall.Contains(w))
                    {
                        findwall.Add(w);
                    }
                    nextPoint = w.getStartpoint();
                    return w;
                }
            }

            return tempwall;
        }

        /// <summary>
        /// Matches and excludes exactly as the first overload: skips walls in m_walls and takes the
        /// first wall with an end equal to pt.
        /// </summary>
        Wall FindNextWall(PointH pt, Wall Cur, List<Wall> walls, ref PointH nextPoint,PointH a)
        {
            Wall tempwall = null;
            foreach (Wall w in walls)
            {
                if( m_walls.Contains(w))
                {
                    continue;
                }

                if (w.getStartpoint()==pt)
                {
                    nextPoint = w.getEndpoint();
                    return w;
                }

                if (w.getEndpoint()==pt)
                {
                    nextPoint = w.getStartpoint();
                    return w;
                }
            }
            return tempwall;
        }


        #endregion

        #region set functions

        /// <summary>
        /// 关联房间和墙，把墙生成房间，同时生成地面
        /// </summary>
        /// <param name="listwall"></param>
        /// <param name="ground"></param>
        public void LinkWallGround(List<Wall> listwall, Ground ground)
        {
            // Rebuilds the room from listwall by walking from its first wall, adding the start,
            // then for each next wall the shared corner and the far end. Walls that are not
            // reached through shared endpoints are left out of m_walls. A null or empty list
            // leaves the room with no walls and no corners and does not touch the ground.
            m_walls.Clear();
            m_GroundCenterPoint.Clear();

            if (listwall == null)
            {
                return;
            }

            if (listwall.Count < 1)
            {
                return;
            }

            Wall OptWall = listwall[0];
            m_walls.Add(OptWall);
            Wall tempwall = null;
            AddPoint(OptWall.getStartpoint());
            PointH findPoint = OptWall.getEndpoint();
            while (OptWall != null)
            {
                PointH NextPoint = null;
                tempwall = FindNextWall(findPoint, OptWall, listwall, ref NextPoint);

                if (tempwall == null)
                {
                    break;
                }
                findPoint = NextPoint;
                m_walls.Add(tempwall);
                AddPoint(OptWall.getEndpoint());
                AddPoint(NextPoint);

                OptWall = tempwall;
            }

            //地面
            Ground g = null;
            bool reset = false; //修改房间后不修改已设置的地面文本位置
            reset = true;//修改房间后,地面文本的重new不修改,只修改Points属性
            g = ground;

            m_Ground = g;
            // ground must be non-null; after this point it is marked as a room ground and linked
            // back to this room.
            m_Ground.isRoomGround = true;
            m_Ground.faterRoom = this;

            PointH posOld = null;
            if (reset)
            {
                // The text position is saved before the Points change and restored after it, so
                // the label stays where it was even if assigning Points moves it.
                posOld = g.TextPos.Clone();//记录旧的地面属性
            }
            // An empty ground takes the room's corner list; otherwise the room adopts the ground's
            // list. If the Points getter returns its own list, later Clear calls on
            // m_GroundCenterPoint empty the ground's points as well.
            if (g.Points.Count < 1)
            {
                g.Points = m_GroundCenterPoint;
            }
            else
                m_GroundCenterPoint = g.Points;//保证房间的点集用的是地面的点的集合的引用。通过属性获取从而改变值
            if (reset)
                g.TextPos = posOld;//和除了地面自动new地面文本外逻辑是一样的
        }

        /// <summary>
        /// 内外墙房间设置自动设置地面
        /// </summary>
        public void SetGround()
        {
            // Needs walls and corners already set: New_GetRoomIn_Point indexes m_walls[0] and
            // builds its region from m_GroundCenterPoint.
            if (m_Ground == null)
            {
                // A missing ground is created through the scene's GroundOperate operator and added
                // to the scene before it is linked.
                m_Ground = (Ground)m_scene.getOperateror("GroundOperate").instanceobject();
                m_scene.addObjectBack(m_Ground, false);
            }
            m_Ground.isRoomGround = true;
            m_Ground.faterRoom = this;

            List<PointH> pts = New_GetRoomIn_Point(m_GroundCenterPoint);
            m_Ground.New_ReSetAllPoint(pts);
        }

        /// <summary>
        /// 首次生成时调用SetWalls
        /// </summary>
        /// <param name="listwall"></param>
        /// <param name="ground"></param>
        public void SetWalls_Arc(List<Wall> listwall, Ground ground = null)
        {
            // The path used by SetWalls, SetWalls_Arc, YYF_SetWalls and YYF_InsertWall. For walls
            // AB (straight), BC (an arc through M) and CA, the walk gives corners A, B, C and path
            // points A, B, M, C. From B it finds BC with FromPT = M and NextPoint = C; from C it
            // finds CA, whose end A is already present; from A every wall is in m_walls, so the
            // walk stops. The inner outline is then computed from the path points and given to the
            // ground.
            n_pathPoint.Clear();
            m_walls.Clear();
            m_GroundCenterPoint.Clear();

            if (listwall == null || listwall.Count < 1)
            {
                return;
            }

            Wall OptWall = listwall[0];
            m_walls.Add(OptWall);
            Wall tempwall = null;
            AddPoint(OptWall.getStartpoint());
            AddPoint(OptWall.getEndpoint());

            // The first wall adds its start, its arc point if it is an arc, then its end, so the
            // path points keep the order along the wall.
            AddPoint_IsArc(n_pathPoint, OptWall.getStartpoint());
            if (OptWall.N_WallType == WallType.Wall_Arc)
            {
                AddPoint_IsArc(n_pathPoint, OptWall.N_ArcPoint);
            }
            AddPoint_IsArc(n_pathPoint, OptWall.getEndpoint());

            PointH findPoint = OptWall.getEndpoint();
            while (OptWall != null)
            {
                PointH NextPoint = null;
                PointH FromPT = null;
                // FromPT is reset to null on each pass because the arc overload only writes it for
                // arc walls; a value left over would insert a previous arc point again.
                tempwall = FindNextWall(findPoint, OptWall, listwall, ref NextPoint, ref FromPT);

                if (tempwall == null)
                {
                    break;
                }
                findPoint = NextPoint;
                m_walls.Add(tempwall);
                AddPoint(NextPoint);
                

                // The arc point is added before NextPoint because it lies between the shared
                // corner, already in the list, and the far end.
                if (FromPT != null)
                {
                    AddPoint_IsArc(n_pathPoint, FromPT);
                }

                AddPoint_IsArc(n_pathPoint, NextPoint);

                OptWall = tempwall;
            }

            //地面
            if (ground == null)
            {
                // A ground created here is added to the scene before it is attached, exactly as in
                // SetGround.
                ground = (Ground)m_scene.getOperateror("GroundOperate").instanceobject();
                m_scene.addObjectBack(ground, false);
            }
            m_Ground = ground;
            // The scene's floor height is copied once and the auto flag is cleared, so later
            // rebuilds keep whatever height the ground has by then.
            if (m_Ground.N_AutoCalFloorheight)
            {
                m_Ground.N_Floorheight = m_scene.m_floorheigth;
                m_Ground.N_AutoCalFloorheight = false;
            }
            m_Ground.isRoomGround = true;
            m_Ground.faterRoom = this;

            // Uses the path points rather than the corners, so arc walls are part of the region
            // that decides which side points are inside.
            List<PointH> pts = New_GetRoomIn_Point(n_pathPoint);

            m_Ground.New_ReSetAllPoint(pts);
        }

        /// <summary>
        /// Tallest wall height, falling back to the scene floor height when there are no walls or
        /// no height above zero; for walls of 2800 and 3000 the result is 3000, and for walls all
        /// at 0 it is m_floorheigth.
        /// </summary>
        public float GetRoomHeight()
        {
            float h = 0;
            foreach (Wall w in m_walls)
            {
                if (h < w.getwallheight())
                {
                    h = w.getwallheight();
                }
            }

            if (h <= 0)
            {
                h = m_scene.m_floorheigth;
            }
            return h;
        }

        /// <summary>
        /// 首次生成时调用SetWalls
        /// </summary>
        /// <param name="listwall"></param>
        public void SetWalls(List<Wall> listwall, Ground ground = null)
        {
            // Both SetWalls and YYF_SetWalls end up here, so every caller gets the arc-aware walk
            // and a ground update.
            this.SetWalls_Arc(listwall, ground);
        }

        /// <summary>
        /// Rebuilds only when a ground exists and reuses it, so no new ground is created; without a
        /// ground the call does nothing.
        /// </summary>
        public void New_ReSetAutoRoom(List<Wall> listwall)
        {
            if (m_Ground != null)
            {
                SetWalls(listwall, m_Ground);
            }
        }

        /// <summary>
        /// 通过墙集设置房间
        /// </summary>
        /// <param name="listwall"></param>
        public void SetWallsNotSetGround(List<Wall> listwall)
        {
            // The same walk as LinkWallGround, minus the ground: corners are the first wall's two
            // ends followed by each next wall's far end, and the ground, path points and inner
            // points stay as they were.
            m_walls.Clear();
            m_GroundCenterPoint.Clear();

            if (listwall == null)
            {
                return;
            }

            if (listwall.Count < 1)
            {
                return;
            }

            Wall OptWall = listwall[0];
            m_walls.Add(OptWall);
            Wall tempwall = null;
            AddPoint(OptWall.getStartpoint());
            AddPoint(OptWall.getEndpoint());

            PointH findPoint = OptWall.getEndpoint();
            while (OptWall != null)
            {
                PointH NextPoint = null;
                tempwall = FindNextWall(findPoint, OptWall, listwall, ref NextPoint);

                if (tempwall == null)
                {
                    break;
                }
                findPoint = NextPoint;
                m_walls.Add(tempwall);
                AddPoint(NextPoint);

                OptWall = tempwall;
            }
        }

        /// <summary>
        /// Collects walls of the current house that are not in paichuWall and whose centreline
        /// midpoint lies inside the polygon regionPT. Each is appended to N_OtherWalls once, and
        /// the region is disposed at the end.
        /// </summary>
        public void N_GetInRoomWalls(List<Wall> paichuWall, List<PointH> regionPT)
        {
            Region RoomRect = CalTool.GetPointsRegion(regionPT);

            List<Wall> scWalls = this.m_scene.getcurhouse().getWallList(true);

            foreach (Wall w in scWalls)
            {
                if (!paichuWall.Contains(w))
                {
                    PointH stP = w.getStartpoint();
                    PointH enP = w.getEndpoint();
                    
                    PointH wallCenter = CalTool.GetPointCenter(stP, enP);

                    // Only the midpoint is tested, so a wall that crosses the region boundary
                    // counts as inside when its midpoint does.
                    if (RoomRect.IsVisible(wallCenter))
                    {
                        if (!N_OtherWalls.Contains(w))
                        {
                            N_OtherWalls.Add(w);
                        }
                    }
                }
            }
            RoomRect.Dispose();
        }

        /// <summary>
        /// Reached from YYF_InsertWall and YYF_GetRoomIn_Point with copies of the wall list; the
        /// ground passed in is reused, and a null ground leads to a new one being created.
        /// </summary>
        public void YYF_SetWalls( List<Wall> listwall, Ground ground)
        {
            this.SetWalls(listwall, ground);
        }

        #endregion

        /// <summary>
        /// 找到一个点在一面墙里顺时当前找的那面墙(注意取出的wall后从对应的 needfindwall 中remove出去 否则 会陷入死循环)
        /// </summary>
        /// <param name="needfindwall"></param>
        /// <param name="findpt"></param>
        /// <returns></returns>
        public void FindNextWall(List<Wall> needfindwall, PointH findpt, ref Wall findwall, ref PointH nextpt)
        {
            // When no wall touches findpt, both findwall and nextpt keep the values they had on
            // entry, so the caller has to reset them to tell a miss from a hit.
            PointH start;
            PointH end;
            foreach (Wall w in needfindwall)
            {
                start = w.getStartpoint();
                end = w.getEndpoint();
                if (findpt == start)
                {
                    nextpt = w.getEndpoint();
                    findwall = w;
                    break;
                }
                else if (findpt == end)
                {
                    nextpt = w.getStartpoint();
                    findwall = w;
                    break;
                }
            }
        }


        #region override DrawObject function

        /// <summary>
        /// Returns a freshly constructed Hitinfo for any point and tolerance.
        /// </summary>
        public override Hitinfo isHit(PointH p, float w = 10, bool bAddSelect = true)
        {
            Hitinfo h = new Hitinfo() { };
            return h;
        }

        public override void onProperty()
        {

        }

        /// <summary>
        /// Reports a hit for any selection rectangle.
        /// </summary>
        public override bool onhitrect(RectangleF selectrec)
        {
            return true;
        }

        /// <summary>
        /// The window graphics is disposed right after drawing, so m_g must not be used again until
        /// draw or DrawWin assigns it anew.
        /// </summary>
        public void DrawWin()
        {
            m_g = m_scene.getWinGraphics();
            inDraw();
            m_g.Dispose();
        }

        public override void draw()
        {
            m_g = m_scene.getGraphics();
            inDraw();
        }

        private void inDraw()
        {
        }



        public override void Move(PointH p)
        {
        }

        /// <summary>
        /// Moves each wall and then the ground with the same arguments; m_Ground must be set, and
        /// the room's own point lists are not recomputed here.
        /// </summary>
        public override void Move(PointH center, PointH p)
        {
            foreach (Wall w in m_walls)
            {
                w.Move(center, p);
            }
            m_Ground.Move(center, p);
        }
        
        #endregion

        #region 7-12

        /// <summary>
        /// Looks through the four side points of each wall not in NeedPaiChu. On the first match
        /// with PT it returns the wall and sets NextPT to the other side point at the same end:
        /// start1 gives start2, end1 gives end2, start2 gives start1, and end2 gives end1. It
        /// returns null when no side point matches, leaving NextPT unchanged.
        /// </summary>
        public Wall GetNextWall(List<Wall> allWall, PointH PT, List<Wall> NeedPaiChu, ref PointH NextPT)
        {
            List<PointH> PT1PT2pForNeedPaiChu = new List<PointH>();
            List<PointH> PT3PT4pForNeedPaiChu = new List<PointH>();


            foreach (Wall w in allWall)
            {
                if (NeedPaiChu.Contains(w))
                {
                    continue;
                }

                PointH start = w.getStartpoint();
                PointH end = w.getEndpoint();


                PointH start1 = w.getstart1point();
                PointH end1 = w.getend1point();
                PointH start2 = w.getstart2point();
                PointH end2 = w.getend2point();

                if (start1 == PT)
                {
                    if (!PT1PT2pForNeedPaiChu.Contains(start1))
                    {
                        PT1PT2pForNeedPaiChu.Add(start1);
                    }
                    if (!PT1PT2pForNeedPaiChu.Contains(start2))
                    {
                        PT1PT2pForNeedPaiChu.Add(start2);
                    }

                    if (!PT3PT4pForNeedPaiChu.Contains(end1))
                    {
                        PT3PT4pForNeedPaiChu.Add(end1);
                    }
                    if (!PT3PT4pForNeedPaiChu.Contains(end2))
                    {
                        PT3PT4pForNeedPaiChu.Add(end2);
                    }

                    NextPT = start2;
                    return w;
                }
                else if (end1 == PT)
                {
                    if (!PT1PT2pForNeedPaiChu.Contains(end1))
                    {
                        PT1PT2pForNeedPaiChu.Add(end1);
                    }
                    if (!PT1PT2pForNeedPaiChu.Contains(end2))
                    {
                        PT1PT2pForNeedPaiChu.Add(end2);
                    }

                    if (!PT3PT4pForNeedPaiChu.Contains(start1))
                    {
                        PT3PT4pForNeedPaiChu.Add(start1);
                    }
                    if (!PT3PT4pForNeedPaiChu.Contains(start2))
                    {
                        PT3PT4pForNeedPaiChu.Add(start2);
                    }

                    NextPT = end2;
                    return w;
                }
                else if (start2 == PT)
                {
                    if (!PT1PT2pForNeedPaiChu.Contains(start2))
                    {
                        PT1PT2pForNeedPaiChu.Add(end1);
                    }
                    if (!PT1PT2pForNeedPaiChu.Contains(start1))
                    {
                        PT1PT2pForNeedPaiChu.Add(end2);
                    }

                    if (!PT3PT4pForNeedPaiChu.Contains(end2))
                    {
                        PT3PT4pForNeedPaiChu.Add(end2);
                    }
                    if (!PT3PT4pForNeedPaiChu.Contains(end1))
                    {
                        PT3PT4pForNeedPaiChu.Add(end1);
                    }

                    NextPT = start1;
                    return w;
                }
                else if (end2 == PT)
                {
                    if (!PT1PT2pForNeedPaiChu.Contains(end2))
                    {
                        PT1PT2pForNeedPaiChu.Add(end2);
                    }
                    if (!PT1PT2pForNeedPaiChu.Contains(end1))
                    {
                        PT1PT2pForNeedPaiChu.Add(end1);
                    }

                    if (!PT3PT4pForNeedPaiChu.Contains(start2))
                    {
                        PT3PT4pForNeedPaiChu.Add(start2);
                    }
                    if (!PT3PT4pForNeedPaiChu.Contains(start1))
                    {
                        PT3PT4pForNeedPaiChu.Add(start1);
                    }

                    NextPT = end1;
                    return w;
                }
            }

            return null;
        }

		/// <summary>
		/// 获取区域内的Pt
		/// </summary>
		/// <param name="regionpts"></param>
        /// <param name="areapts"></param>
        /// <param name="walls"></param>
		/// <returns></returns>
		public List<PointH> getUseAreaPts(List<PointH> regionpts, List<PointH> areapts,List<Wall> walls)
		{
			// Fills areapts with the inner side points of the walls, measured against the polygon
			// regionpts. The walk starts at walls[0], so walls must not be empty. After the walk,
			// points lying exactly on the line through their neighbours are dropped. Arc points of
			// arc walls go into m_GroundInPoint, not into areapts.
			areapts.Clear();

			GraphicsPath path = new GraphicsPath();
            PointF[] pts = new PointF[regionpts.Count];
			for (int i = 0; i < pts.Length; i++)
			{
                pts[i] = new PointF(regionpts[i].X, regionpts[i].Y);
			}
			path.AddLines(pts);

			// A region built from an open line path is filled as if closed, so regionpts need not
			// repeat the first point at the end.
			Region ren = new Region(path);

			List<Wall> walls_useed = new List<Wall>();

			Wall wall = walls[0];
			Wall tempwall = null;
			PointH next = wall.getEndpoint();
			walls_useed.Add(wall);

		
			PointH start = wall.getStartpoint();
            // Both ends of the first wall are gated on its start being a corner in regionpts;
            // later walls are gated on the end reached.
            Add_areapts(areapts, getinregionPt(wall, start, ren, false), regionpts, start);
            Add_areapts(areapts, getinregionPt(wall, next, ren, false), regionpts, start);
			while (wall != null)
			{
				PointH nextpt = null;
				tempwall = FindNextWall(next, wall, walls, ref nextpt, walls_useed);

				if (tempwall == null)
				{
					break;
				}
				walls_useed.Add(tempwall);
				next = nextpt;
                Add_areapts(areapts, getinregionPt(tempwall, next, ren, false),regionpts,next);
			}
            ren.Dispose();
            path.Dispose();

            //去掉与前后两点共线的点
            List<PointH> removePts = new List<PointH>();
            // Neighbours wrap around the list, so the first and last points are checked too. For
            // (0,0), (5,0), (10,0), (10,10), the point (5,0) is 0 from the line (0,0)-(10,0) and
            // is removed. The test is exact equality to zero, so nearly collinear points stay.
            int count = areapts.Count;
            if (count > 2)
            {
                for (int i = 0; i < count; i++)
                {
                    PointH afterPt;
                    PointH prevPt;
                    PointH curPt;
                    if (i == 0)
                    {
                        prevPt = areapts[count - 1];
                        curPt = areapts[i];
                        afterPt = areapts[i + 1];
                    }
                    else if (i == count - 1)
                    {
                        prevPt = areapts[i - 1];
                        curPt = areapts[i];
                        afterPt = areapts[0];
                    }
                    else
                    {
                        prevPt = areapts[i - 1];
                        curPt = areapts[i];
                        afterPt = areapts[i + 1];
                    }
                    float len = CalTool.GetLengthPtToLine(prevPt, afterPt, (PointF)curPt);
                    if (len == 0)
                    {
                        removePts.Add(curPt);
                    }
                }
            }
            // Removal waits until every point has been checked, so each test sees the full list;
            // Remove drops the first point that compares equal.
            foreach (PointH p in removePts)
            {
                areapts.Remove(p);
            }
			return areapts;
        }

        /// <summary>
        /// 将满足添加要求的Pt添加到areaPts中
        /// </summary>
        /// <param name="areapts">区域内部分的Pt</param>
        /// <param name="addPT">将要添加的Pt</param>
        /// <param name="allPT">RegionPTs</param>
        /// <param name="YuanPT">区域外Pt</param>
        /// <returns></returns>
        public List<PointH> Add_areapts(List<PointH> areapts, PointH addPT, List<PointH> allPT, PointH YuanPT)
        {
            // Adds addPT only when the centreline point YuanPT is one of the outline points in
            // allPT, addPT is not null, and no equal point is present yet. A null from
            // getinregionPt is dropped here.
            if (allPT.Contains(YuanPT))
            {
                if (addPT!=null&&!areapts.Contains(addPT))
                {
                    areapts.Add(addPT);
                }
            }

            return areapts;
        }

        /// <summary>
        /// 区域内的Pt取得（注意隔空的不添加）
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="item"></param>
        /// <param name="ren"></param>
        /// <param name="isfirstPT"></param>
        /// <returns></returns>
        public PointH getinregionPt(Wall wall, PointH item, Region ren,bool isfirstPT= false)
        {
            // Returns the inner side point at the wall end that equals item, or null when item is
            // neither end. When isfirstPT is false and the wall is an arc, the arc's inner point
            // is also appended to m_GroundInPoint before the end point is returned, whatever list
            // the caller is filling.
            PointH start = wall.getStartpoint();
            PointH end = wall.getEndpoint();
            
            if (start == item)
            {
                if (!isfirstPT && wall.N_WallType == WallType.Wall_Arc)
                {
                    Add_RoomInPT(m_GroundInPoint, ren, wall);
                }
                return getinregionPtS(wall, ren);
            }
            else if (end == item)
            {
                if (!isfirstPT && wall.N_WallType == WallType.Wall_Arc)
                {
                    Add_RoomInPT(m_GroundInPoint, ren, wall);
                }
                return getinregionPtE(wall, ren);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// When exactly one of start1 and start2 is inside the region, that one is returned. With
        /// DWType 0, start1 is returned when neither is inside and start2 when both are; any other
        /// DWType swaps these two choices. The result is a clone.
        /// </summary>
        public PointH getinregionPtS(Wall w, Region ren)
        {
            if (ren.IsVisible(w.getstart1point()) && !ren.IsVisible(w.getstart2point()))
            {
                return w.getstart1point().Clone();
            }
            else if (!ren.IsVisible(w.getstart1point()) && ren.IsVisible(w.getstart2point()))
            {
                return w.getstart2point().Clone();
            }
            else if (!ren.IsVisible(w.getstart1point()) && !ren.IsVisible(w.getstart2point()))
            {
                if (w.DWType == 0)
                {
                    return w.getstart1point().Clone();
                }
                else
                {
                    return w.getstart2point().Clone();
                }
            }
            else
            {
                if (w.DWType == 0)
                {
                    return w.getstart2point().Clone();
                }
                else
                {
                    return w.getstart1point().Clone();
                }
            }
        }

        /// <summary>
        /// Same rule as getinregionPtS, applied to end1 and end2.
        /// </summary>
        public PointH getinregionPtE(Wall w, Region ren)
        {
            if (ren.IsVisible(w.getend1point()) && !ren.IsVisible(w.getend2point()))
            {
                return w.getend1point().Clone();
            }
            else if (!ren.IsVisible(w.getend1point()) && ren.IsVisible(w.getend2point()))
            {
                return w.getend2point().Clone();
            }
            else if (!ren.IsVisible(w.getend1point()) && !ren.IsVisible(w.getend2point()))
            {
                if (w.DWType == 0)
                {
                    return w.getend1point().Clone();
                }
                else
                {
                    return w.getend2point().Clone();
                }
            }
            else
            {
                if (w.DWType == 0)
                {
                    return w.getend2point().Clone();
                }
                else
                {
                    return w.getend1point().Clone();
                }
            }
        }

        #endregion

        #region 计算墙内点
        //计算内部墙体点
        public List<PointH> New_CalRoomInPts(List<PointH> RoomCenterPTs, List<Wall> walls)
        {
            // Returns a new list and leaves the fields untouched, apart from arc points that
            // getinregionPt appends to m_GroundInPoint. It walks walls from walls[0] with the same
            // first-wall gating as getUseAreaPts but without removing collinear points.
            List<PointH> InPTs = new List<PointH>();

            Region ren = CalTool.GetPointsRegion(RoomCenterPTs);

            List<Wall> walls_useed = new List<Wall>();

            Wall wall = walls[0];
            Wall tempwall = null;
            PointH next = wall.getEndpoint();
            walls_useed.Add(wall);

            PointH start = wall.getStartpoint();
            Add_areapts(InPTs, getinregionPt(wall, start, ren, false), RoomCenterPTs, start);
            Add_areapts(InPTs, getinregionPt(wall, next, ren, false), RoomCenterPTs, start);
            while (wall != null)
            {
                PointH nextpt = null;
                tempwall = FindNextWall(next, wall, walls, ref nextpt, walls_useed);

                if (tempwall == null)
                {
                    break;
                }
                walls_useed.Add(tempwall);
                next = nextpt;
                Add_areapts(InPTs, getinregionPt(tempwall, next, ren, false), RoomCenterPTs, next);
            }
            return InPTs;
        }

        /// <summary>
        /// Rebuilds m_GroundInPoint in place from m_walls, keeping only ends whose centreline point
        /// is in m_GroundCenterPoint. Because getinregionPt appends arc points to the same list,
        /// each later arc wall's inner arc point lands between the previous end and its own far
        /// end, which keeps the outline in order.
        /// </summary>
        public List<PointH> New_CalRoomInPts(GraphicsPath path)
        {
            m_GroundInPoint.Clear();
            Region ren = new Region(path);

            List<Wall> walls_useed = new List<Wall>();

            Wall wall = m_walls[0];
            Wall tempwall = null;
            PointH next = wall.getEndpoint();
            walls_useed.Add(wall);

            PointH start = wall.getStartpoint();
            // The first wall is handled with isfirstPT set to true so that its arc point is not
            // added by getinregionPt; it is inserted explicitly between its start and end instead.
            Add_areapts(m_GroundInPoint, getinregionPt(wall, start, ren, true), m_GroundCenterPoint, start);
            // This checks only the centre arc point, while Add_RoomInPT may choose N_ArcPoint_1 or
            // N_ArcPoint_2; its own Contains check still keeps duplicates out.
            if (wall.N_WallType == WallType.Wall_Arc && !m_GroundInPoint.Contains(wall.N_ArcPoint))
            {
                Add_RoomInPT(m_GroundInPoint, ren, wall);
            }
            Add_areapts(m_GroundInPoint, getinregionPt(wall, next, ren, true), m_GroundCenterPoint, start);
            while (wall != null)
            {
                PointH nextpt = null;
                tempwall = FindNextWall(next, wall,m_walls, ref nextpt, walls_useed);

                if (tempwall == null)
                {
                    break;
                }
                walls_useed.Add(tempwall);
                next = nextpt;
                // Later walls use false, so their arc points come from getinregionPt just before
                // their end point.
                Add_areapts(m_GroundInPoint, getinregionPt(tempwall, next, ren, false), m_GroundCenterPoint, next);
            }
            ren.Dispose();
            return m_GroundInPoint;
        }

        /// <summary>
        /// For an arc wall, uses N_ArcPoint_1 if it is inside the region, else N_ArcPoint_2 if that
        /// is, else the centre arc point N_ArcPoint, and adds a clone of it when no equal point is
        /// present. A straight wall adds nothing.
        /// </summary>
        public void Add_RoomInPT(List<PointH> allPTs,Region regions,Wall optwall)
        {
            if (optwall.N_WallType == WallType.Wall_Arc)
            {
                PointH Touse;
                if (regions.IsVisible(optwall.N_ArcPoint_1))
                {
                    Touse = optwall.N_ArcPoint_1.Clone();
                }
                else if (regions.IsVisible(optwall.N_ArcPoint_2))
                {
                    Touse = optwall.N_ArcPoint_2.Clone();
                }
                else
                {
                    Touse = optwall.N_ArcPoint.Clone();
                }
                if (!allPTs.Contains(Touse))
                {
                    allPTs.Add(Touse);
                }
            }
        }

        #endregion
    }
}
