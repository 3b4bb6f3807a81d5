/*
 * Moves one wall of the current house parallel to itself in response to a drag, then rebuilds how
 * its neighbouring walls meet it. VALLELIA_NewWallMove limits the move to one axis. It refuses the
 * move when both new endpoints fall within 400 of a wall the new line does not cross. Otherwise
 * VALLELIA_MoveWallGetNexOpt gives each endpoint an integer code for how that end's neighbours
 * must react. By code priority, Command_IS_2, Command_IS_1, Command_IS_3 or inline code for 4, 5
 * and 0 snaps, extends or trims neighbours and creates bridging walls through VALLELIAAddWall,
 * collecting touched rooms as it goes. Each Command_IS_ helper is written for the start end and is
 * called with start and end arguments swapped when the deciding code belongs to the end; every
 * path ends by writing the new endpoints to m_CurWall and recalculating the house.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScenseBase;
namespace ElteRel
{
    public partial class WallOperate : BaseOperate
    {
         /// <summary>
         /// Only two things are read from the points: NewPT − OldPT as the move, and NewPT's offset
         /// from the old wall's midpoint. Nothing is changed when the collision check or a code 6
         /// at either end returns early.
         /// </summary>
         public void VALLELIA_NewWallMove(PointH OldPT,PointH NewPT, Wall CurWall)
         {
             PointH CurWallstartPT =CurWall.getStartpoint();
             PointH CurWallEndPT = CurWall.getEndpoint();
             // Each endpoint is passed by ref, so VALLELIA_GetWallByPoint may replace the point
             // that the rest of this method uses as the wall's old start or end.
             List<Wall> startPTWalls = VALLELIA_GetWallByPoint(CurWallstartPT, ref CurWallstartPT);
             List<Wall> endPTWalls = VALLELIA_GetWallByPoint(CurWallEndPT, ref CurWallEndPT);
             // Removing CurWall leaves only neighbours, and every later per-end decision treats
             // each entry as a wall that meets that end.
             startPTWalls.Remove(CurWall); endPTWalls.Remove(CurWall);//移除本身
             // The int cast truncates toward zero: a drag of 12.7 becomes 12 and −3.9 becomes −3,
             // so a drag under one unit produces no move on that axis.
             int deltax = (int)(NewPT.X - OldPT.X);//移动后的X变化值
             int deltay = (int)(NewPT.Y - OldPT.Y);//移动后的Y变化值
             // Unlike deltax and deltay, these hold the mouse's offset from the old midpoint along
             // the one axis chosen below, and the other one stays 0. VALLELIA_MoveWallGetNexOpt
             // compares them against 240.
             float deltax1 = 0;//移动后的X变化值
             float deltay1 = 0;//移动后的Y变化值
             // Midpoint of the wall before the move; the mouse offsets are measured from it.
             PointH MiddlePT = CalTool.GetPointCenter(CurWallstartPT, CurWallEndPT);//当前墙中间点

             // Provisional points that use both deltas; each branch below replaces them with a
             // one-axis shift.
             PointH NewStartPT = new PointH(CurWallstartPT.X + deltax, CurWallstartPT.Y + deltay);
             PointH NewEndPT = new PointH(CurWallEndPT.X + deltax, CurWallEndPT.Y + deltay);

             bool ISXORY = true;//XORY  true 代表 x无序y有序 false代表 相反
             // The line angle is scaled by 57.3 and truncated to an int before the range test, so
             // 89.9 becomes 89.
             int MiddleLineAngle = (int)(CalTool.GetLineAngle(CurWallstartPT, CurWallEndPT) * 57.3);
             // Angles in 45–135 or 225–315 keep the wall's Y values and shift both ends by deltax
             // only. For example, a scaled angle of 90 with a drag of (300, 50) moves both ends by
             // 300 in X and 0 in Y.
             if ((MiddleLineAngle >= 45 && MiddleLineAngle <= 135) || (MiddleLineAngle >= 225 && MiddleLineAngle <= 315))
             {
                 NewStartPT = new PointH(CurWallstartPT.X + deltax, CurWallstartPT.Y);
                 NewEndPT = new PointH(CurWallEndPT.X + deltax, CurWallEndPT.Y);
                 // deltax1 is measured from the midpoint before it is shifted two lines down.
                 deltax1 = NewPT.X - MiddlePT.X;
                 ISXORY = true;
                 MiddlePT.X = MiddlePT.X + deltax;
             }
             else
             {
                 // For every other angle the X values stay, both ends shift by deltay, and deltay1
                 // carries the mouse offset.
                 NewStartPT = new PointH(CurWallstartPT.X, CurWallstartPT.Y + deltay);
                 NewEndPT = new PointH(CurWallEndPT.X, CurWallEndPT.Y + deltay);
                 deltay1 = NewPT.Y - MiddlePT.Y;
                 ISXORY = false;
                 MiddlePT.Y = MiddlePT.Y + deltay;
             }

             //判断靠墙核心墙，是否有无关墙会被移动到.将这游离点拷贝出来，判断是否有合适的角色。因为无垠的获取点，会导致获取的无效点
             List<Wall> allmovingwalllist = m_scene.getcurhouse().getWallList(true);
             // The moving wall is taken out so that it is not tested against itself.
             allmovingwalllist.Remove(CurWall);
             // Set to 3 when a blocking wall is found; the loop still runs through the remaining
             // walls.
             int MoveWallIsError = 0;
             foreach(Wall movewall in allmovingwalllist)
             {
                 PointH movestart = movewall.getStartpoint();
                 PointH moveend = movewall.getEndpoint();
                 PointH moveCrossPT=new PointH();
                 // Only walls that the proposed new line does not cross can block the move.
                 bool issuccess=CalTool.Get2LineCrossPt(NewStartPT, NewEndPT, movestart, moveend, true, ref moveCrossPT);
                 if (!issuccess)
                 {
                     // Both distances start at 1000, above the 400 limit, so a distance that
                     // GetClosePt leaves unwritten never triggers a block.
                     float startDistance=1000;
                     float endDistance=1000;
                     CalTool.GetClosePt(movestart, moveend, NewStartPT, false, ref startDistance);
                     CalTool.GetClosePt(movestart, moveend, NewEndPT, false, ref endDistance);
                     // Both ends must be close. New ends 150 and 380 away from an uncrossed wall
                     // refuse the move, while 150 and 450 allow it.
                     if (startDistance <= 400 && endDistance <= 400)
                     {
                         MoveWallIsError = 3;
                     }

                 }


             }

             // On refusal no wall is changed; only YYF_Mouse_downPoint is set to NewPT before the
             // method returns.
             if (MoveWallIsError == 3) {
                 YYF_Mouse_downPoint = NewPT;
                 return ;
             }



             List<Room> NeedRecaltRooms = new List<Room>();
             int optCommand = 0;//命令有 代号和意义见Command_IS_XXX
             PointH StartCrossPT = new PointH();
             // Each endpoint gets its own code, cross point and, for the codes that need one, the
             // neighbour to modify. Both calls start from code 0, which an endpoint with no
             // neighbours keeps.
             Wall StartNeedOptWall = VALLELIA_MoveWallGetNexOpt(deltax1, deltay1, NewStartPT, NewEndPT, ISXORY, startPTWalls, ref optCommand, ref StartCrossPT);
             int optCommand2 = 0;//命令有 代号和意义见Command_IS_XXX
             PointH EndCrossPT = new PointH();
             Wall EndNeedOptWall = VALLELIA_MoveWallGetNexOpt(deltax1, deltay1, NewStartPT, NewEndPT, ISXORY, endPTWalls, ref optCommand2, ref EndCrossPT);
             // Code 6 at either end aborts the whole move before any geometry is touched.
             if (optCommand2 == 6 || optCommand==6)
             {
                 return; 
             }
             // Codes are handled in priority order 2, then 1, then 3, and whichever end holds that
             // code decides the argument order given to the helper.
             if (optCommand == 2 || optCommand2 == 2)
             {
                 bool StarOppositepoint = optCommand == 2;//startpoint 是不是相反点坐标。意思是  starCrossT==startpt
                 if (StarOppositepoint)
                 {
                     // Command_IS_2 moves the start neighbours onto StartCrossPT and returns where
                     // the far end lands.
                     EndCrossPT = Command_IS_2(CurWallstartPT, CurWallEndPT, startPTWalls, endPTWalls, StartCrossPT, optCommand2, EndCrossPT, EndNeedOptWall, NeedRecaltRooms, CurWall);
                     m_CurWall.setstartPoint(StartCrossPT);
                     m_CurWall.setendPoint(EndCrossPT);
                 }
                 else
                 {
                     // When only the end has code 2, the ends, wall lists and codes are swapped,
                     // so the returned point is the new start rather than the new end.
                     StartCrossPT = Command_IS_2(CurWallEndPT, CurWallstartPT, endPTWalls, startPTWalls, EndCrossPT, optCommand, StartCrossPT, StartNeedOptWall, NeedRecaltRooms, CurWall);
                     m_CurWall.setstartPoint(StartCrossPT);
                     m_CurWall.setendPoint(EndCrossPT);
                 }
                 // The new endpoints go to m_CurWall, and VALLELIA_MoveObject receives the old
                 // start and the new start before the whole house is recalculated.
                 m_CurWall.VALLELIA_MoveObject(CurWallstartPT, StartCrossPT);
                 New_ReCalAllData(m_scene.getcurhouse());
             }
             else if (optCommand == 1 || optCommand2 == 1)
             {
                 // Neither end is 2 or 6 here, so the other end's code is 0, 1, 3, 4 or 5, and
                 // Command_IS_1 handles each of them.
                 if (optCommand == 1)
                 {

                     // StartCrossPT and EndCrossPT are passed by ref and come back as the final
                     // trimmed or extended positions.
                     Command_IS_1(CurWallstartPT, CurWallEndPT, endPTWalls, optCommand, ref StartCrossPT, StartNeedOptWall, optCommand2, ref EndCrossPT, EndNeedOptWall, NeedRecaltRooms, CurWall, startPTWalls);

                     m_CurWall.setstartPoint(StartCrossPT);
                     m_CurWall.setendPoint(EndCrossPT);

                 }
                 else
                 {
                     // In this swapped call the end side acts as the helper's start, so the first
                     // ref output is EndCrossPT and the second is StartCrossPT.
                     Command_IS_1(CurWallEndPT, CurWallstartPT, startPTWalls, optCommand2, ref EndCrossPT, EndNeedOptWall, optCommand, ref StartCrossPT, StartNeedOptWall, NeedRecaltRooms, CurWall, endPTWalls);

                     m_CurWall.setstartPoint(StartCrossPT);
                     m_CurWall.setendPoint(EndCrossPT);

                }
                 m_CurWall.VALLELIA_MoveObject(CurWallstartPT, StartCrossPT);
                 New_ReCalAllData(m_scene.getcurhouse());

             }
             else if (optCommand == 3 || optCommand2 == 3)
             {
                 // No end is 1, 2 or 6 here, so the other end's code is 0, 3, 4 or 5.
                 if (optCommand == 3)
                 {

                     // Under code 3 the start neighbours are not moved; Command_IS_3 bridges the
                     // gap with a new wall and returns the far end's position.
                     EndCrossPT = Command_IS_3(CurWallstartPT, CurWallEndPT, endPTWalls, StartCrossPT, optCommand2, CurWall, NeedRecaltRooms, startPTWalls);
                     m_CurWall.setstartPoint(StartCrossPT);
                     m_CurWall.setendPoint(EndCrossPT);

                 }
                 else
                 {

                     StartCrossPT = Command_IS_3(CurWallEndPT, CurWallstartPT, startPTWalls, EndCrossPT, optCommand, CurWall, NeedRecaltRooms, endPTWalls);
                     m_CurWall.setstartPoint(StartCrossPT);
                     m_CurWall.setendPoint(EndCrossPT);
                 }
                 m_CurWall.VALLELIA_MoveObject(CurWallstartPT, StartCrossPT);
                 New_ReCalAllData(m_scene.getcurhouse());
             }
             else if (optCommand == 5 || optCommand == 4)//直接移动和延长
             {
                 // Code 4 or 5 at the start moves each start neighbour's flagged endpoint (its
                 // start when Y_StartOrEnd is true, otherwise its end) onto StartCrossPT and
                 // queues its rooms.
                 foreach(Wall ss in startPTWalls)
                 { 
                    if(ss.Y_StartOrEnd)
                         ss.setstartPoint( StartCrossPT);
                   else
                         ss.setendPoint( StartCrossPT);
                    // A throwaway Room is built only to call getRoomsByWall, and the Contains
                    // check keeps each room once in NeedRecaltRooms.
                    Room room = new Room(m_scene, "name");
                    List<Room> roomsByWall = room.getRoomsByWall(ss);
                    foreach(Room roomtemp in roomsByWall)
                    {
                        Room iroom=roomtemp as Room;
                        if (!NeedRecaltRooms.Contains(iroom))
                            NeedRecaltRooms.Add(iroom);
                    }
                 }

                 // This is the old end shifted by the offset the start just moved, which keeps the
                 // wall parallel. For example, a start moving from (0,0) to (500,0) with the end
                 // at (0,3000) gives (500,3000).
                 PointH CureWallStartTempPT = new PointH(CurWallEndPT.X + (StartCrossPT.X - CurWallstartPT.X), CurWallEndPT.Y + (StartCrossPT.Y - CurWallstartPT.Y));
                 // By this point neither code is 1, 2, 3 or 6, so the end code is 0, 4 or 5, and
                 // these two checks cover every case.
                 if (optCommand2 == 0)
                 {
                     EndCrossPT = CureWallStartTempPT;
                 }
                 if (optCommand2 == 5 ||optCommand2 == 4)
                 {
                     // The end lands where the first end neighbour's line meets the line through
                     // the shifted end and the new start; only endPTWalls[0] defines that line.
                     CalTool.Get2LineCrossPt(endPTWalls[0].getStartpoint(), endPTWalls[0].getEndpoint(), CureWallStartTempPT, StartCrossPT, true, ref EndCrossPT);
                     foreach (Wall ss in endPTWalls)
                     { 
                        if(ss.Y_StartOrEnd)
                             ss.setstartPoint( EndCrossPT);
                       else
                             ss.setendPoint( EndCrossPT);

                        Room room = new Room(m_scene, "name");
                        List<Room> roomsByWall = room.getRoomsByWall(ss);
                        foreach (Room roomtemp in roomsByWall)
                        {
                            Room iroom = roomtemp as Room;
                            if (!NeedRecaltRooms.Contains(iroom))
                                NeedRecaltRooms.Add(iroom);
                        }
                     }

                 }

                 m_CurWall.setstartPoint(StartCrossPT);
                 m_CurWall.setendPoint(EndCrossPT);
                 // This branch and the code-0 branch call the VALLELIA_MoveObject overload that
                 // takes the wall and its old start point.
                 m_CurWall.VALLELIA_MoveObject(m_CurWall, CurWallstartPT);
                 New_ReCalAllData(m_scene.getcurhouse());
             }
             else if (optCommand == 0)
             {
                 // Code 0 at the start leaves the start neighbours alone and uses the axis-shifted
                 // start directly.
                 StartCrossPT = NewStartPT;
                 PointH CureWallStartTempPT = new PointH(CurWallEndPT.X + (StartCrossPT.X - CurWallstartPT.X), CurWallEndPT.Y + (StartCrossPT.Y - CurWallstartPT.Y));
                 // As in the code-4/5 branch, end code 0 keeps the wall parallel by using the
                 // shifted end.
                 if (optCommand2 == 0)
                 {
                     EndCrossPT = CureWallStartTempPT;
                 }
                 if (optCommand2 == 5 || optCommand2 == 4)
                 {
                     // Unlike the code-4/5 branch, the end point comes from the wall that
                     // VALLELIA_MoveWallGetNexOpt returned for the end, and every input point is
                     // passed as a clone.
                     CalTool.Get2LineCrossPt(EndNeedOptWall.getStartpoint().Clone(), EndNeedOptWall.getEndpoint().Clone(), CureWallStartTempPT.Clone(), StartCrossPT.Clone(), true, ref EndCrossPT);
                     foreach (Wall ss in endPTWalls)
                     {
                         if(ss.Y_StartOrEnd)
                             ss.setstartPoint( EndCrossPT);
                       else
                             ss.setendPoint(EndCrossPT);

                        Room room = new Room(m_scene, "name");
                        List<Room> roomsByWall = room.getRoomsByWall(ss);
                        foreach (Room roomtemp in roomsByWall)
                        {
                            Room iroom = roomtemp as Room;
                            if (!NeedRecaltRooms.Contains(iroom))
                                NeedRecaltRooms.Add(iroom);
                        }
                       }
                 }
                 m_CurWall.setstartPoint(StartCrossPT);
                 m_CurWall.setendPoint(EndCrossPT);
                 m_CurWall.VALLELIA_MoveObject(m_CurWall, CurWallstartPT);
                 New_ReCalAllData(m_scene.getcurhouse());
             }
              
         }
         /// <summary>
         /// Handles code 3 at the helper's start end. The start neighbours stay put, and a new wall
         /// from StartCrossPT to the old start joins them to the moved wall. That wall is added to
         /// every room that getRoomsByWalls returns for the moved wall paired with each start
         /// neighbour. The method returns the far end's new point: the parallel-shifted end for end
         /// codes 0 and 3, or the intersection with the first end neighbour for 4 and 5.
         /// </summary>
         private PointH Command_IS_3(PointH CurWallStartPT, PointH CurWallEndPT, List<Wall> EndPTWalls, PointH StartCrossPT, int EndOptComm, Wall curwall, List<Room> NeedRecaltRooms, List<Wall> StartWalls)
         {
             // One Room instance serves every room lookup in this method.
             Wall AddCrossWall = VALLELIAAddWall(StartCrossPT, CurWallStartPT); Room room = new Room(m_scene, "name");
             foreach(Wall wall in StartWalls)
             {
                 // The moved wall is paired with one start neighbour at a time.
                 List<Room> roomsByWalls = room.getRoomsByWalls(new List<Wall>() { curwall, wall });
                 foreach(Room roomtemp in roomsByWalls)
                 {
                     Room iroom=roomtemp as Room;
                       // The Contains checks keep the new wall and each room from being added
                       // twice when several neighbours share a room.
                       if (!iroom.getwalls().Contains(AddCrossWall)) iroom.AddWall(AddCrossWall);
                        if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);
                    
                 }
              
             }
           
             // The far end is shifted by the same offset as the start. For example, a start moving
             // from (0,0) to (0,400) with the end at (2000,0) gives (2000,400).
             PointH CureWallStartTempPT = new PointH(CurWallEndPT.X + (StartCrossPT.X - CurWallStartPT.X), CurWallEndPT.Y + (StartCrossPT.Y - CurWallStartPT.Y));
             // With code 3 at the far end too, a second bridging wall runs from the old end to the
             // shifted end.
             if (EndOptComm == 3)
             {
                 Wall AddCrossWall2 = VALLELIAAddWall(CurWallEndPT, CureWallStartTempPT);
                 foreach (Wall wall in EndPTWalls)
                 {
                  List<Room>   roomsByWalls = room.getRoomsByWalls(new List<Wall>() { curwall, wall });
                    foreach (Room roomtemp in roomsByWalls)
                    {
                        Room iroom = roomtemp as Room;
                        if (!iroom.getwalls().Contains(AddCrossWall2)) iroom.AddWall(AddCrossWall2);
                        if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);

                    }
                 }
             }
             if (EndOptComm == 4 || EndOptComm == 5)
             {
                 // The shifted end is both an input point of the line and the ref output, so the
                 // returned point becomes the intersection when the call writes it.
                 CalTool.Get2LineCrossPt(EndPTWalls[0].getStartpoint(), EndPTWalls[0].getEndpoint(), CureWallStartTempPT, StartCrossPT, true, ref CureWallStartTempPT);
                 foreach (Wall wall in EndPTWalls)
                 {
                    // Y_StartOrEnd picks which endpoint of each neighbour is rewritten: its start
                    // when true, otherwise its end.
                    if (wall.Y_StartOrEnd)
                        wall.setstartPoint(CureWallStartTempPT);
                    else
                        wall.setendPoint(CureWallStartTempPT);

                        List<Room> roomsByWall = room.getRoomsByWall(wall);
                        foreach (Room roomtemp in roomsByWall)
                        {
                            Room iroom = roomtemp as Room;
                            if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);

                        }
                    
                 }
             }
             return CureWallStartTempPT;
         }

        /// <summary>
        /// Handles code 1 at the helper's start end. The neighbour in StartNeedOptWall is cut or
        /// extended to a new joint on the moved line, and a new wall joins that joint to the old
        /// start, so the other start neighbours keep their position. The far end is then resolved
        /// for codes 0, 1, 3, 4 or 5, and the results return through the two ref points.
        /// StartPTWalls loses StartNeedOptWall, and for end code 1 EndPTWalls loses EndNeedOptWall,
        /// so the caller's lists change.
        /// </summary>
        private void Command_IS_1(PointH CurWallStartPT, PointH CurWallEndPT, List<Wall> EndPTWalls, int StartOptComm, ref PointH StartCrossPT , Wall StartNeedOptWall, int EndOptComm, ref PointH EndCrossPT, Wall EndNeedOptWall, List<Room> NeedRecaltRooms, Wall curwall,List<Wall> StartPTWalls)
         {
             // Both calls from VALLELIA_NewWallMove pass 1 here, so this body runs on each of
             // them.
             if (StartOptComm == 1)
             {
                 Room room=new Room(m_scene,"name"); 
                 // Removing the neighbour being cut leaves only the walls that keep their joint at
                 // the old start.
                 StartPTWalls.Remove(StartNeedOptWall);
                 List<Room> HasRecaltRooms = new List<Room>();
                 
                 foreach (Wall stw in StartPTWalls)
                 {
                     // Rooms that getRoomsByWalls links to the moved wall with each remaining
                     // neighbour, and to the cut neighbour with each remaining neighbour, receive
                     // the bridge later.
                     List<Room> roomsByWalls = room.getRoomsByWalls(new List<Wall>() { curwall, stw });
                     foreach (Room roomtemp in roomsByWalls)
                     {
                         Room iroom = roomtemp as Room;
                         if (!HasRecaltRooms.Contains(iroom))
                             HasRecaltRooms.Add(iroom);
                         if (!NeedRecaltRooms.Contains(iroom))
                             NeedRecaltRooms.Add(iroom);
                     }
                     List<Room> roomsByWalls2 = room.getRoomsByWalls(new List<Wall>() { StartNeedOptWall, stw });
                     foreach (Room roomtemp in roomsByWalls2)
                     {
                         Room iroom = roomtemp as Room;
                         if (!HasRecaltRooms.Contains(iroom))
                             HasRecaltRooms.Add(iroom);
                         if (!NeedRecaltRooms.Contains(iroom))
                             NeedRecaltRooms.Add(iroom);
                     }

                     // Rooms of each remaining neighbour alone are only queued for recalculation;
                     // they do not receive the bridge.
                     foreach (Room room1 in room.getRoomsByWalls(new List<Wall>() { stw }))
                     {
                        
                           if (!NeedRecaltRooms.Contains(room1)) NeedRecaltRooms.Add(room1);                        
                     }

                 }

                 // This is computed from StartCrossPT as VALLELIA_MoveWallGetNexOpt set it, before
                 // the next line replaces StartCrossPT with the intersection.
                 PointH CureWallStartTempPT = new PointH(CurWallEndPT.X + (StartCrossPT.X - CurWallStartPT.X), CurWallEndPT.Y + (StartCrossPT.Y - CurWallStartPT.Y));
                 // StartCrossPT becomes the point where StartNeedOptWall's line meets the line
                 // through the shifted end and the preliminary start; this is the new joint on the
                 // moved wall.
                 CalTool.Get2LineCrossPt(StartNeedOptWall.getStartpoint(), StartNeedOptWall.getEndpoint(), CureWallStartTempPT, StartCrossPT, true, ref StartCrossPT);
                 Wall AddCrossWall2; 
                 // Y_StartOrEnd decides which end of StartNeedOptWall moves; either way the bridge
                 // runs from the old start to the new joint.
                 if (StartNeedOptWall.Y_StartOrEnd)
                 { 
                     StartNeedOptWall.setstartPoint(StartCrossPT);
                   AddCrossWall2 = VALLELIAAddWall(CurWallStartPT, StartCrossPT);

                 }
                 else
                 { 
                     StartNeedOptWall.setendPoint(StartCrossPT);
                  AddCrossWall2 = VALLELIAAddWall(CurWallStartPT.Clone(), StartCrossPT);
                 }
                // The bridge is added only to the rooms collected in HasRecaltRooms above.
                foreach(Room hasroom in HasRecaltRooms)
                {
                    Room hroom=hasroom as Room;
                     if (!hroom.getwalls().Contains(AddCrossWall2)) hroom.AddWall(AddCrossWall2);
                }
                 // With end code 0, the far end just follows the parallel shift.
                 if (EndOptComm == 0)
                 {
                     EndCrossPT = CureWallStartTempPT;
                 }
                 if (EndOptComm == 3)
                 {
                     Wall AddCrossWall22;

                     // The bridge's direction follows the moved wall's own Y_StartOrEnd flag.
                     if (curwall.Y_StartOrEnd)
                     { AddCrossWall22 = VALLELIAAddWall(CurWallEndPT, CureWallStartTempPT); }
                    else
                     { AddCrossWall22 = VALLELIAAddWall(CureWallStartTempPT, CurWallEndPT); }
                    foreach (Wall ew in EndPTWalls)
                    {
                      List<Room> roomsByWalls = room.getRoomsByWalls(new List<Wall>() { curwall, ew });
                        foreach (Room roomtemp in roomsByWalls)
                        {
                            Room iroom = roomtemp as Room;
                            if (!iroom.getwalls().Contains(AddCrossWall22)) iroom.AddWall(AddCrossWall22);
                            if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);

                        }
                    }
                 }
                 if (EndOptComm == 5 || EndOptComm == 4)
                 {
                     // The end neighbours move onto the point where the first of them meets the
                     // moved line.
                     CalTool.Get2LineCrossPt(EndPTWalls[0].getStartpoint(), EndPTWalls[0].getEndpoint(), CureWallStartTempPT, StartCrossPT, true, ref EndCrossPT);
                     foreach (Wall ew in EndPTWalls)
                     {
                       if(ew.Y_StartOrEnd)
                           ew.setstartPoint(EndCrossPT);
                       else
                           ew.setendPoint(EndCrossPT);
                     
                     List<Room> roomsByWall = room.getRoomsByWall(ew);
                    foreach (Room roomtemp in roomsByWall)
                    {
                        Room iroom = roomtemp as Room;
                        if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);

                    }

                    }

                 }
                 // VALLELIA_NewWallMove returns on code 6 before calling any helper, so only code
                 // 1 reaches here from it. Code 1 mirrors the start side, using EndNeedOptWall.
                 if (EndOptComm == 1 || EndOptComm == 6)
                 {
                     CalTool.Get2LineCrossPt(EndNeedOptWall.getStartpoint(), EndNeedOptWall.getEndpoint(), CureWallStartTempPT, StartCrossPT, true, ref EndCrossPT);
                     List<Room> EndHasRecaltRooms = new List<Room>();
                     // The cut neighbour leaves the caller's end list, so the loop below sees only
                     // the neighbours that keep the old end joint.
                     EndPTWalls.Remove(EndNeedOptWall); 
                     foreach (Wall ew in EndPTWalls)
                     {
                      List<Room> roomsByWalls = room.getRoomsByWalls(new List<Wall>() { curwall, ew});
                        foreach (Room roomtemp in roomsByWalls)
                        {
                            Room iroom = roomtemp as Room;
                            if (!EndHasRecaltRooms.Contains(iroom))
                                EndHasRecaltRooms.Add(iroom);
                            if (!NeedRecaltRooms.Contains(iroom))
                                NeedRecaltRooms.Add(iroom);

                        }
                        List<Room> roomsByWalls2 = room.getRoomsByWalls(new List<Wall>() { EndNeedOptWall, ew});
                        foreach (Room roomtemp in roomsByWalls2)
                        {
                            Room iroom = roomtemp as Room;
                            if (!EndHasRecaltRooms.Contains(iroom))
                                EndHasRecaltRooms.Add(iroom);
                            if (!NeedRecaltRooms.Contains(iroom))
                                NeedRecaltRooms.Add(iroom);

                        }
                        foreach (Room room1 in room.getRoomsByWalls(new List<Wall>() { ew }))
                        {
                            if (!NeedRecaltRooms.Contains(room1)) NeedRecaltRooms.Add(room1);
                        }

                     }
                     Wall AddCrossWall22;
                     if (EndNeedOptWall.Y_StartOrEnd)
                     {
                         EndNeedOptWall.setstartPoint(EndCrossPT);
                         AddCrossWall22 = VALLELIAAddWall(CurWallEndPT, EndCrossPT);
                     }
                     else
                     {
                         EndNeedOptWall.setendPoint(EndCrossPT);
                         AddCrossWall22 = VALLELIAAddWall(EndCrossPT, CurWallEndPT);

                     }
                     // The bridge goes only into the rooms collected for the remaining end
                     // neighbours.
                     foreach (Room EndHasRecaltRoom in EndHasRecaltRooms)
                     {
                         if (!EndHasRecaltRoom.getwalls().Contains(AddCrossWall22)) EndHasRecaltRoom.AddWall(AddCrossWall22);
                     }
                 }

             }


         }
         /// <summary>
         /// Handles code 2, where the new line crosses a start neighbour close to that neighbour's
         /// existing joint. Every start neighbour is moved onto StartCrossPT, which for code 2 is
         /// that neighbour's Y_StarOrEnd_Point. The far end is then resolved by its own code and
         /// returned, and no end code changes the start side. Rooms touched by moved neighbours or
         /// given new walls are queued in NeedRecaltRooms.
         /// </summary>
         private PointH Command_IS_2(PointH CurWallStartPT, PointH CurWallEndPT, List<Wall> StartPTWalls, List<Wall> EndPTWalls, PointH StartCrossPT, int EndOptComm, PointH EndCrossPT, Wall EndNeedOptWall, List<Room> NeedRecaltRooms, Wall curwall)
         {
             Room room=new Room(m_scene,"name"); 
             // Every start neighbour joins at StartCrossPT, whichever of its endpoints
             // Y_StartOrEnd marks.
             foreach(Wall wall in StartPTWalls)
             {
                 Wall sw=wall as Wall;
                 if(sw.Y_StartOrEnd)
                     sw.setstartPoint(StartCrossPT);
                 else
                     sw.setendPoint(StartCrossPT);
                 List<Room> roomsByWall = room.getRoomsByWall(sw);
                 foreach (Room roomtemp in roomsByWall)
                 {
                     Room iroom = roomtemp as Room;
                     if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);
                  
                 }
             }
             // For example, a start at (0,0) with StartCrossPT at (0,200) and an end at (3000,0)
             // gives (3000,200).
             PointH CureWallStartTempPT = new PointH(CurWallEndPT.X + (StartCrossPT.X - CurWallStartPT.X), CurWallEndPT.Y + (StartCrossPT.Y - CurWallStartPT.Y));
             // With end code 0, the far end just follows the shift.
             if (EndOptComm == 0)
             {
                 EndCrossPT = CureWallStartTempPT;
             }
             // With code 2 at both ends, the end neighbours join at the shifted end directly, with
             // no intersection.
             if (EndOptComm == 2)
             {
                 foreach (Wall ew in EndPTWalls)
                 {
                    if (ew.Y_StartOrEnd)
                        ew.setstartPoint(CureWallStartTempPT);
                    else
                        ew.setendPoint(CureWallStartTempPT);
                       List<Room> roomsByWall = room.getRoomsByWall(ew);
                        foreach (Room roomtemp in roomsByWall)
                        {
                            Room iroom = roomtemp as Room;
                            if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);

                        }
                 }
                 EndCrossPT = CureWallStartTempPT;
             }
             if (EndOptComm == 3)
             {
                 // The bridge from the shifted end to the old end is added to every room of the
                 // moved wall, not only to shared rooms as in Command_IS_3.
                 EndCrossPT = CureWallStartTempPT;
                 Wall AddCrossWall22 = VALLELIAAddWall(CureWallStartTempPT, CurWallEndPT);
                 foreach (Room room1 in room.getRoomsByWall(curwall))
                 {
                     Room iroom = room1 as Room;
                     if (!iroom.getwalls().Contains(AddCrossWall22)) iroom.AddWall(AddCrossWall22);
                     if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);
                 }
                
             }
             
             if (EndOptComm == 5 || EndOptComm == 4)
             {
                 // For codes 4 and 5, the end neighbours move to where the first end neighbour's
                 // line meets the moved line.
                 CalTool.Get2LineCrossPt(EndPTWalls[0].getStartpoint(), EndPTWalls[0].getEndpoint(), CureWallStartTempPT, StartCrossPT, true, ref EndCrossPT);
                 foreach (Wall ew in EndPTWalls)
                 {
                    if (ew.Y_StartOrEnd)
                        ew.setstartPoint(EndCrossPT);
                    else
                        ew.setendPoint(EndCrossPT);
                       List<Room> roomsByWall = room.getRoomsByWall(ew);
                        foreach (Room roomtemp in roomsByWall)
                        {
                            Room iroom = roomtemp as Room;
                            if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);

                        }
                 }
             }
             // Code 6 never arrives here from VALLELIA_NewWallMove. EndNeedOptWall is cut at its
             // intersection with the moved line and bridged back to the old end; the two
             // Y_StartOrEnd branches build the bridge alike and differ only in which endpoint
             // moves.
             if (EndOptComm == 1 || EndOptComm == 6)
             {
                 CalTool.Get2LineCrossPt(EndNeedOptWall.getStartpoint(), EndNeedOptWall.getEndpoint(), CureWallStartTempPT, StartCrossPT, true, ref EndCrossPT);
                 Wall AddCrossWall22; 
                    
                    if (EndNeedOptWall.Y_StartOrEnd)
                    { 
                        AddCrossWall22 = VALLELIAAddWall(CurWallEndPT, EndCrossPT);
                        EndNeedOptWall.setstartPoint(EndCrossPT);
                        
                        foreach (Room room1 in room.getRoomsByWall(curwall))
                        {
                            Room iroom = room1 as Room;
                            if (!iroom.getwalls().Contains(AddCrossWall22)) iroom.AddWall(AddCrossWall22);
                            if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);
                        }
                    }
                    else
                    {
                        AddCrossWall22 = VALLELIAAddWall(CurWallEndPT, EndCrossPT);
                        EndNeedOptWall.setendPoint(EndCrossPT);
                       
                        foreach (Room room1 in room.getRoomsByWall(curwall))
                        {
                            Room iroom = room1 as Room;
                            if (!iroom.getwalls().Contains(AddCrossWall22)) iroom.AddWall(AddCrossWall22);
                            if (!NeedRecaltRooms.Contains(iroom)) NeedRecaltRooms.Add(iroom);
                        }
                    }
             }
         return EndCrossPT;
         }
         /// <summary>
         /// Deletes zero-length walls that belong to the current house. It then rebuilds each given
         /// room's wall list from the walls still listed among the scene's "wall" objects and
         /// reapplies that list with the room's RoomGround.
         /// </summary>
         public void VALLELIA_ReCalRoomGround(List<Room> rooms)
         {
             List<Wall> delWalls = new List<Wall>();


             List<Wall> sceneallwall = m_scene.getWallList();
              
             for(int i=0;i<sceneallwall.Count;i++)
            {
                // Only an exact length of 0 counts, so a wall of length 0.001 is kept.
                float wallleng=(float)CalTool.GetLineLength(sceneallwall[i].getStartpoint(),sceneallwall[i].getEndpoint());
                if(wallleng==0)
                {
                    // Zero-length walls outside the current house's wall list stay in the scene.
                    if (m_scene.getcurhouse().getWallList(true).Contains(sceneallwall[i]))
                    {
                        delWalls.Add(sceneallwall[i]);
                         m_scene.getcurhouse().delObject(sceneallwall[i]);
                        // The index only moves forward, so this loop never reads the emptied slot
                        // again.
                        sceneallwall[i] = null;
                    }
                    
                }

            }


             // This runs for each room even when nothing was deleted, so the scene filter still
             // applies.
             foreach (Room Room in rooms)
             {
                 //回收有用墙体
                 List<Wall> newroomWS = new List<Wall>();
                  // Deleted walls are dropped from the room first; then any remaining wall not
                  // found among the scene's "wall" objects is filtered out.
                  delWalls.ForEach(delwall => Room.getwalls().Remove(delwall)); 
                  Room.getwalls().ForEach(wall => {
                     if (m_scene.getObjList("wall").Contains(wall))
                     {
                         newroomWS.Add(wall);
                     }
                 });
                   Room.YYF_SetWalls(newroomWS, Room.RoomGround);

             }

         }
        /// <summary>
        /// Creates the bridging walls used by the Command_IS_ helpers. Endpoints are set before the
        /// type, Fill_Center_Wall and scene registration, and setfirstpoint and setlastpoint run
        /// after registration. Callers add the returned wall to rooms themselves; this method
        /// touches no room.
        /// </summary>
        private Wall VALLELIAAddWall(PointH starpoint, PointH endpoint)
        {
            Wall wall = new Wall(m_scene, "墙");
            wall.setstartPoint(starpoint);
            wall.setendPoint(endpoint);wall.SetWallType("外墙");
            wall.Fill_Center_Wall();
            m_scene.addObject(wall,false);//一定要延迟
            wall.setfirstpoint();
            wall.setlastpoint();
            wall.clone();
            return wall;
        }
        /// <summary>
        /// Chooses the code for one endpoint. Code 2 means the line crosses a neighbour within 240
        /// of its Y_StarOrEnd_Point, and code 4 means a lone neighbour is crossed farther away.
        /// Codes 1 or 6 mean the cross lies within 20 of a neighbour segment, and codes 3 or 6 mean
        /// an uncrossed neighbour among at most two. Code 5 means two collinear neighbours. Of x
        /// and y, only the axis ISXORY picks is read, and 240 separates 1 and 3 from 6.
        /// </summary>
        private Wall VALLELIA_MoveWallGetNexOpt(float x, float y ,PointH NewStartPT, PointH NewEndPT, bool ISXORY, List<Wall> StartPTWalls, ref int StartOptComm, ref PointH StartCrossPT)
        {
            // This placeholder is returned when no neighbour is selected; for an empty list,
            // StartOptComm and StartCrossPT also stay as passed in.
            Wall VALLELIA_needwall = new Wall(m_scene, "wall");
            foreach (Wall wall in StartPTWalls)
            {
                PointH _cross = new PointH();
                bool iscross = CalTool.Get2LineCrossPt(NewStartPT, NewEndPT, wall.getStartpoint(), wall.getEndpoint(), true, ref _cross);//求交点位置
                if (iscross)
                {
                    double distance = CalTool.GetLineLength(_cross, wall.Y_StarOrEnd_Point);//交点靠近原先端点的距离
                    if (distance <= 240)
                    {//如果交点离墙的原先端点很近的时候，如<=240的时候
                        // Code 2 snaps the cross back to the neighbour's existing joint and ends
                        // the scan. A cross 150 away gives code 2, while one 300 away is tested
                        // further.
                        StartOptComm = 2;
                        VALLELIA_needwall = wall;
                        StartCrossPT = wall.Y_StarOrEnd_Point;
                        break;
                    }
                    // A lone neighbour crossed more than 240 away is moved straight to the cross
                    // as code 4.
                    if (StartPTWalls.Count == 1)//只有一个墙
                    {
                        VALLELIA_needwall = wall;
                        StartCrossPT = _cross;
                        StartOptComm = 4;//直接移动
                        break;
                    }
                    bool isonline = CalTool.Get_PointInLine(wall.getStartpoint(), wall.getEndpoint(), _cross);//交点是否在线上
                    float clossss = 0;
                    // The cross counts as on the neighbour when its distance from the segment is
                    // at most 20. A distance of 12 goes on to the axis test, while 35 leaves this
                    // neighbour without effect.
                    CalTool.GetClosePt(wall.getStartpoint(), wall.getEndpoint(), _cross, false, ref clossss);
                    if (clossss <= 20) isonline = true; else isonline = false;
                    if (isonline)//如果交点能够垂足到自身墙上
                    {
                        if (ISXORY)//x无y有
                        {
                            // When |x| is at least 240, the neighbour's joint is shifted by x
                            // along X as code 1, and a smaller offset gives code 6, which aborts
                            // the move. For example, x = 300 gives code 1 and x = −100 gives 6.
                            if (Math.Abs(x) >= 240)
                            {
                                VALLELIA_needwall = wall;
                                if (wall.Y_StartOrEnd)
                                    StartCrossPT = new PointH(wall.getStartpoint().X + x, wall.getStartpoint().Y);
                                else
                                    StartCrossPT = new PointH(wall.getEndpoint().X + x, wall.getEndpoint().Y);
                                StartOptComm = 1;
                            }
                            else
                            {
                                VALLELIA_needwall = wall;
                                StartCrossPT = _cross;
                                StartOptComm =6;
                            }
                        }
                        else
                        {
                            // The same rule applies on Y for the other axis.
                            if (Math.Abs(y) >= 240)
                            {
                                VALLELIA_needwall = wall;
                                if (wall.Y_StartOrEnd)
                                    StartCrossPT = new PointH(wall.getStartpoint().X, wall.getStartpoint().Y + y);
                                else
                                    StartCrossPT = new PointH(wall.getEndpoint().X, wall.getEndpoint().Y + y);
                                StartOptComm = 1;
                            }
                            else
                            {
                                VALLELIA_needwall = wall;
                                StartCrossPT = _cross;
                                StartOptComm = 6;
                            }
                        }
                    }
                }
                else
                {
                    // An uncrossed neighbour is considered only when there are at most two
                    // neighbours, and the same 240 threshold gives code 3 or 6.
                    if (ISXORY)
                    {
                        if (StartPTWalls.Count <= 2)
                        {
                            if (Math.Abs(x) >= 240)
                            {
                                // A code 1 or 6 already set by an earlier neighbour is not
                                // replaced by 3.
                                if (StartOptComm != 6 && StartOptComm != 1)
                                {
                                    if (wall.Y_StartOrEnd)
                                        StartCrossPT = new PointH(wall.getStartpoint().X + x, wall.getStartpoint().Y);
                                    else
                                        StartCrossPT = new PointH(wall.getEndpoint().X + x, wall.getEndpoint().Y);
                                    VALLELIA_needwall = wall;
                                    StartOptComm = 3;
                                }

                            }
                            else
                            {
                                // This sets 6 even when an earlier neighbour produced 1 or 3.
                                StartOptComm = 6;
                            }
                        }
                    }
                    else
                    {
                        if (StartPTWalls.Count <= 2)
                        {
                            if (Math.Abs(y) >= 240)
                            {
                                if (StartOptComm != 6 && StartOptComm != 1)
                                {
                                    if (wall.Y_StartOrEnd)

                                        StartCrossPT = new PointH(wall.getStartpoint().X, wall.getStartpoint().Y + y);
                                    else
                                        StartCrossPT = new PointH(wall.getEndpoint().X, wall.getEndpoint().Y + y);
                                    VALLELIA_needwall = wall;

                                    StartOptComm = 3;
                                }
                            }
                            else
                            {
                                StartOptComm = 6;
                            }

                        }

                    }
                }
            }

            if (StartPTWalls.Count==2)//有可能需要求出新交顶点。要5的话前提是，两根墙的夹角不能为0为180度
            {
                if (StartOptComm == 2)
                { }
                else
                {
                    // When the two neighbours' scaled angle truncates to 0 or 180, they are
                    // treated as one straight wall. The end becomes code 5 with its cross on the
                    // first neighbour's line, overriding any code except 2.
                    int RoomaAngle = (int)(CalTool.Get2LineAngle(StartPTWalls[0].getStartpoint(), StartPTWalls[0].getEndpoint(), StartPTWalls[1].getStartpoint(), StartPTWalls[1].getEndpoint()) * 57.3);
                    if (RoomaAngle == 0 || RoomaAngle == 180)
                    {
                        PointH _cross = new PointH();
                        bool iscross = CalTool.Get2LineCrossPt(NewStartPT, NewEndPT, StartPTWalls[0].getStartpoint(), StartPTWalls[0].getEndpoint(), true, ref _cross);//求交点位置
                        StartCrossPT = _cross;
                        StartOptComm = 5;
                        return VALLELIA_needwall;
                    }
                }
                
            }
            return VALLELIA_needwall;
        }
        //这个函数主要用于只有一个点的房间。最多是2根墙
        private static PointH VALLELIA_MoveWall_PointIsOne(PointH NewStartPT, PointH NewEndPT, List<Wall> StartPTWalls)
        {

            // Only the first wall's line is intersected, so an empty list throws on [0]; each wall
            // in the list then gets its own Clone() of the cross on its flagged end.
            PointH OldStartPT7 = StartPTWalls[0].getStartpoint();
            PointH OldEndPT = StartPTWalls[0].getEndpoint();
            PointH _cross = new PointH();
            bool iscross = CalTool.Get2LineCrossPt(OldStartPT7, OldEndPT, NewStartPT, NewEndPT, true, ref _cross);//求交点位置
            if (iscross)
            {
                foreach (Wall wall in StartPTWalls)
                {
                    if (wall.Y_StartOrEnd)
                        wall.setstartPoint(_cross.Clone());
                    else
                        wall.setendPoint(_cross.Clone());
                }
            }
            // The point is returned even when the lines do not cross, and in that case no wall has
            // changed.
            return _cross;
        }
        /// <summary>
        /// Single-wall form of the method above, with the same flagged-end rule.
        /// </summary>
        private static PointH VALLELIA_MoveWall_PointIsOne(PointH NewStartPT, PointH NewEndPT,  Wall OptWall)
        {

            PointH OldStartPT7 = OptWall.getStartpoint();
            PointH OldEndPT = OptWall.getEndpoint();
            PointH _cross = new PointH();
            bool iscross = CalTool.Get2LineCrossPt(OldStartPT7, OldEndPT, NewStartPT, NewEndPT, true, ref _cross);//求交点位置
            if (iscross)
            {
                
                    if (OptWall.Y_StartOrEnd)
                        OptWall.setstartPoint(_cross.Clone());
                    else
                        OptWall.setendPoint(_cross.Clone());
               
            }
            return _cross;
        }
       
         /// <summary>
         /// A second move path in which YYFcalcal decides on and applies the move. The house is
         /// recalculated only when it reports a move, while redraw runs on every call.
         /// </summary>
         public void YYFwallmove(PointH mousepoint, PointH cur, Wall curwall)
         {
            bool iswallismove=curwall.YYFcalcal(mousepoint, cur,curwall);
             if(iswallismove)
            ReCalHouse(m_scene.getcurhouse());
            redraw();
         }
    }
}
