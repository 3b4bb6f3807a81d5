/*
 * Merges, joins and moves walls in a house, recomputes the corner points where walls meet, and
 * measures the area enclosed by the outer walls. A full recalculation (New_ReCalAllData or
 * New_ReCalAllWall) visits every wall and uses FindShareWall to find its neighbours at each end.
 * ReCalWallShare then sorts those walls by angle around the shared point and joins each adjacent
 * pair with LinkWallOneLine. That join crosses the two facing side lines, or crosses a side line
 * with an arc face through getArcLinePt. Walls carry shared state between calls: CalState records
 * which ends are done, levelAngle holds the sort key, and Y_StartOrEnd/Y_StarOrEnd_Point are set
 * by YYF_GetWallByPoint and read by the point-move handlers. Those handlers change endpoints first
 * and then call ReCalHouse or ReCalAll and redraw.
 */
using CXML_XMLHelper;
using ScenseBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CYNENORWindow;
using CYNENORBalcony;
using CXMTDOOR;

namespace ElteRel
{
    public partial class WallOperate:ScenseBase.BaseOperate
    {
        //重新连接两面墙
        public void reconnectTwoWall(List<Wall> walls)
        {
            // Merges exactly two chained walls into one clone; walls[0] and walls[1] are indexed
            // directly. The rooms are collected first, while both old walls still exist in the
            // house.
            Room room = new Room(m_scene,"name");
            List<Room> rooms = room.getRoomsByWalls(walls);
            Wall newwall = null;
            // If walls[1] runs into walls[0], the clone of walls[1] keeps its start and takes
            // walls[0]'s end and end corners. Otherwise walls[0] is assumed to run into walls[1],
            // and its clone takes walls[1]'s end.
            if (walls[0].getStartpoint() == walls[1].getEndpoint())
            {
                newwall = (Wall)walls[1].clone();
                newwall.setendPoint(walls[0].getEndpoint());
                newwall.setend1point(walls[0].getend1point());
                newwall.setend2point(walls[0].getend2point());
             }
            else
            {
                newwall = (Wall)walls[0].clone();
                newwall.setendPoint(walls[1].getEndpoint());
                newwall.setend1point(walls[1].getend1point());
                newwall.setend2point(walls[1].getend2point());
            }
            addWall(newwall);
            if (rooms.Count != 0)
            {
                foreach (Room oneroom in rooms)
                {
                    List<Wall> tempwalls = new List<Wall>();
                    // Removes the old walls from the list that the room itself returns, then
                    // copies what is left and appends the merged wall.
                    oneroom.getwalls().Remove(walls[0]);
                    oneroom.getwalls().Remove(walls[1]);
                    foreach (Wall wall in oneroom.getwalls())
                    {
                        tempwalls.Add(wall);
                    }
                    tempwalls.Add(newwall);
                    Ground oldground = (Ground)oneroom.getground().clone();
                    m_scene.getcurhouse().delObject(oneroom.getground());
                    // The room's old ground was deleted from the house just above, so SetWalls
                    // rebuilds the room from the new wall list.
                    oneroom.SetWalls(tempwalls,null); //重算子地面数据
                }
            }
            // The old walls are deleted only after the rooms have been rewired, but their window,
            // balcony and door lists are still read below.
            m_scene.getcurhouse().delObject(walls[0]);
            m_scene.getcurhouse().delObject(walls[1]);
            // Every opening from both old walls is moved onto the merged wall, and
            // ReCalDoorWindowBalcony afterwards places them along its new length.
            foreach (Wall oldwall in walls)
            {
                //门窗移动
                foreach (WINDOW onewindow in oldwall.New_GetWindowList())
                {
                    newwall.addWindow(onewindow);
                }
                foreach (BALCONY onebalcony in oldwall.New_GetBalconyList())
                {
                    newwall.addBalcony(onebalcony);
                }
                foreach (DOOR onedoor in oldwall.New_GetDoorList())
                {
                    newwall.addDoor(onedoor);
                }
            }

            newwall.ReCalDoorWindowBalcony();
        }
        /// <summary>
        /// Ends a creation step and re-arms the "createOutWall" command under WallOperate, so
        /// drawing continues with the next wall.
        /// </summary>
        private void YYFFinishCreate()
        {
            m_scene.New_SetAngle(false);
            m_scene.ResetTempObject();
            m_scene.setcuroperate("WallOperate");
            m_scene.ActCommand("createOutWall");
            return;
        }
        /// <summary>
        /// Same as YYFFinishCreate but re-arms "createGuWall", and leaves the angle setting alone.
        /// </summary>
        private void YYFFinishCreate_AloneWall()
        {
            m_scene.ResetTempObject();
            m_scene.setcuroperate("WallOperate");
            m_scene.ActCommand("createGuWall");
            return;
        }
        /// <summary>
        /// Leaves wall creation: resets the cursor and the temp object and hands control to the
        /// "Operator" move command.
        /// </summary>
        private void FinishCreate()
        {
            m_scene.N_MouseCursorType = Cursors.Default;
            m_scene.ResetTempObject();
            m_scene.setcuroperate("Operator");
            m_scene.ActCommand("move");
            return;
        }

        //计算弧形墙外侧和直墙的交点方法二：墙中心延长线和圆弧相切计算坐标
        public PointF getArcLinePt(PointF p1, PointF p2, double xc, double yc, double r)
        {
            // Crosses the line through p1 and p2 with the circle of centre (xc, yc) and radius r,
            // and of the two crossings returns the one nearer p2.
            PointF pt = new PointF();
            double value = 0;
            //p1是中心点，p2是直墙点坐标

            //斜率不存在时成立
            if (Math.Abs(p2.X - p1.X) < 0.5)
            {
                // A line with |dx| < 0.5 is treated as vertical, so x is fixed at p1.X and y = yc
                // ± sqrt(r² − (x − xc)²).
                pt.X = p1.X;
                value = r * r - (p1.X - xc) * (p1.X - xc);
                if (value < 0)
                    value = 0;
                // A negative discriminant (the line misses the circle) and a root under 0.5 both
                // become 0, so the result snaps to yc, the point level with the centre.
                if (Math.Sqrt(value) < 0.5)
                    value = 0;
                // Takes the crossing on the same side of the centre as p2.
                if (p2.Y >= yc)
                    pt.Y = Convert.ToSingle(yc + Math.Sqrt(value));
                else
                    pt.Y = Convert.ToSingle(yc - Math.Sqrt(value));
                return pt;
            }
            //斜率
            double k = (p2.Y - p1.Y) / (p2.X - p1.X);
            //平移直线距离
            double b = p1.Y - k * p1.X - yc;
            // With y − yc = kx + b, the circle equation becomes a·x² − 2m·x + n = 0, with a = 1 +
            // k², m = xc − k·b and n = xc² + b² − r².
            double a = 1 + k * k;
            double m = xc - k * b;
            double n = xc * xc + b * b - r * r;
            // Worked example: p1 = (0,0), p2 = (10,0), centre (0,0), r = 5 gives k = 0, b = 0, a =
            // 1, m = 0, n = −25, value = 25. The crossings are x = ±5, and (5,0) is returned
            // because it is nearer p2.
            value = m * m - a * n;
            
            // When the line misses the circle, clamping makes both roots equal to m/a, the point
            // on the line closest to the centre.
            if (value < 0) value = 0;
            double x = (m + Math.Sqrt(value)) / a;
            double y = p1.Y + k * (x - p1.X);

            double x1 = (m - Math.Sqrt(value)) / a;
            double y1 = p1.Y + k * (x1 - p1.X);
            //求出两个点之间的距离，取距离最小的那个点
            double dist = Math.Sqrt((p2.X - x) * (p2.X - x) + (p2.Y - y) * (p2.Y - y));
            double dist1 = Math.Sqrt((p2.X - x1) * (p2.X - x1) + (p2.Y - y1) * (p2.Y - y1));
            // On equal distances the '+' root wins.
            if (dist <= dist1)
                return new PointF(Convert.ToSingle(x), Convert.ToSingle(y));
            else
                return new PointF(Convert.ToSingle(x1), Convert.ToSingle(y1));

        }

        //四种墙均可以 
        //普通墙直墙和直墙
        //弧形墙和弧形墙 
        //普通墙直墙和弧形墙
        //弧形墙和普通墙直墙 四种情况
        public bool LinkWallOneLine(PointH center, Wall onewall1, Wall onewall2)
        {
            // An arc on either side sends the pair to the arc routine, and the result is always
            // reported as true.
            if (onewall1.N_WallType == WallType.Wall_Arc || onewall2.N_WallType == WallType.Wall_Arc)
            {
                LinkWallOneLine_Arc(center, onewall1, onewall2);
                return true;
            }

            // Picks the side line of each wall that faces the other wall at the joint: side 2 of
            // onewall1 at its start or side 1 at its end, and side 1 of onewall2 at its start or
            // side 2 at its end. pt_a and pt_c are the joint-end corners; pt_b and pt_d are the
            // far corners. center must be an endpoint of both walls, otherwise these stay null.
            POINT_TYPE curtype = onewall1.PointType(center);
            PointH pt_a = null;
            PointH pt_b = null;
            if (curtype == POINT_TYPE.POINT_START)
            {
                pt_a = onewall1.getstart2point();
                pt_b = onewall1.getend2point();
            }
            else if (curtype == POINT_TYPE.POINT_END)
            {
                pt_a = onewall1.getend1point();
                pt_b = onewall1.getstart1point();
            }

            PointH pt_c = null;
            PointH pt_d = null;
            curtype = onewall2.PointType(center);
            if (curtype == POINT_TYPE.POINT_START)
            {
                pt_c = onewall2.getstart1point();
                pt_d = onewall2.getend1point();
            }
            else if (curtype == POINT_TYPE.POINT_END)
            {
                pt_c = onewall2.getend2point();
                pt_d = onewall2.getstart2point();
            }

            PointH startpoint1 = onewall1.getStartpoint();
            PointH endpoint1 = onewall1.getEndpoint();
            PointH startpoint2 = onewall2.getStartpoint();
            PointH endpoint2 = onewall2.getEndpoint();
            PointH t_center = new PointH();
            //中线相交的位置如果没有交点，那么需要将两个墙的长度拉平
            if (!CalTool.Get2LineCrossPt(startpoint1, endpoint1, startpoint2, endpoint2, true, ref t_center))//判断内墙和外墙是否平行
            {
                // Runs only when the two centre lines have no crossing. If the widths differ, the
                // wider wall gets its side flag set at this joint, left at its start and right at
                // its end.
                float v1 = onewall1.getwallweight();
                float v2 = onewall2.getwallweight();
                if (v1 != v2)
                {
                    if (v1 <= v2)
                    {
                        // curtype here holds onewall2's end type, because it was reassigned above.
                        // The branch for onewall1 asks onewall1 for its own end type.
                        if (curtype == POINT_TYPE.POINT_START)
                        {
                            onewall2.setLeftSide(true);
                        }
                        else
                        {
                            onewall2.setRightSide(true);
                        }
                    }
                    else
                    {
                        if (onewall1.PointType(center) == POINT_TYPE.POINT_START)
                        {
                            onewall1.setLeftSide(true);
                        }
                        else
                        {
                            onewall1.setRightSide(true);
                        }
                    }
                }
            }

            PointH iscrosspt = new PointH();
            // Side lines at almost zero angle to each other are not joined when the two walls have
            // different style names.
            if (ScenseBase.CalTool.Get2LineAngle(pt_b, pt_a, pt_c, pt_d)<0.001 && onewall1.getwallstyle().m_name !=onewall2.getwallstyle().m_name)
            {
                return false;
            }
            // Side lines with no crossing point leave the corners untouched.
            if (!CalTool.Get2LineCrossPt(pt_a, pt_b, pt_c, pt_d, true, ref iscrosspt))//判断内墙是否平行
            {
                return false;
            }

            // The crossing must lie nearer the joint corner than the far corner on both walls. For
            // example, with pt_a = (0,0) and pt_b = (1000,0), a crossing at (−50,0) passes (50 <
            // 1050), but one at (600,0) fails (600 > 400).
            if (ScenseBase.CalTool.GetLineLength(iscrosspt, pt_a) > ScenseBase.CalTool.GetLineLength(iscrosspt, pt_b) ||
                ScenseBase.CalTool.GetLineLength(iscrosspt, pt_c) > ScenseBase.CalTool.GetLineLength(iscrosspt, pt_d))
            {
                return false;
            }
            // Writes the crossing into the joint corners of both walls, so they meet in a single
            // mitre point.
            pt_a.X = pt_c.X = iscrosspt.X;
            pt_a.Y = pt_c.Y = iscrosspt.Y;
            return true;
        }

        public bool New_LinkWallOneLine_Arc(PointH center, Wall onewall1, Wall onewall2)
        {
            //计算普通墙端点升长线和圆弧的交点
            POINT_TYPE curtype = onewall1.PointType(center);
            // Picks the same facing side lines as LinkWallOneLine: pt_a/pt_b on onewall1 and
            // pt_c/pt_d on onewall2, with pt_a and pt_c at the joint.
            PointH pt_a = null;
            PointH pt_b = null;
            if (curtype == POINT_TYPE.POINT_START)
            {
                pt_a = onewall1.getstart2point();
                pt_b = onewall1.getend2point();
            }
            else if (curtype == POINT_TYPE.POINT_END)
            {
                pt_a = onewall1.getend1point();
                pt_b = onewall1.getstart1point();
            }

            PointH pt_c = null;
            PointH pt_d = null;
            POINT_TYPE curtype2 = onewall2.PointType(center);
            if (curtype2 == POINT_TYPE.POINT_START)
            {
                pt_c = onewall2.getstart1point();
                pt_d = onewall2.getend1point();
            }
            else if (curtype2 == POINT_TYPE.POINT_END)
            {
                pt_c = onewall2.getend2point();
                pt_d = onewall2.getstart2point();
            }
            
            // a1 and b1 hold the arc centre and r the radius of the arc face that is being cut.
            double a1 = 0;
            double b1 = 0;
            double r = 0;

            //先计算普通墙和弧形墙相交处两个点
            if (onewall1.N_WallType == WallType.Wall_Arc)
            {
                a1 = onewall1.N_ArcPoint.N_RCenterPT.X;
                b1 = onewall1.N_ArcPoint.N_RCenterPT.Y;
                if (curtype == POINT_TYPE.POINT_START)
                {
                    r = onewall1.N_ArcPoint_2.N_Radius;
                }
                else if (curtype == POINT_TYPE.POINT_END)
                {
                    r = onewall1.N_ArcPoint_1.N_Radius;
                }
                //计算内弧线即小半径圆弧和平墙的焦点
                float totalWR = onewall1.N_ArcPoint.N_Radius;
                // Snaps the chosen side radius to the centre-line radius ± half the wall width.
                // For example, centre radius 3000 and width 240 give 3120 when the side radius is
                // larger, else 2880.
                if (r > totalWR)
                    r = totalWR + onewall1.wallwidth / 2;
                else
                    r = totalWR - onewall1.wallwidth / 2;

                // Extends onewall2's facing side line from pt_d through pt_c to the arc face,
                // takes the crossing nearest pt_c, and gives it to both joint corners.
                PointF newpt = getArcLinePt((PointF)pt_d, (PointF)pt_c, a1, b1, r);
                pt_c.X = pt_a.X = newpt.X;
                pt_c.Y = pt_a.Y = newpt.Y;
            }

            // When both walls are arcs, this second pass overwrites the corner written by the
            // first.
            if (onewall2.N_WallType == WallType.Wall_Arc)
            {
                a1 = onewall2.N_ArcPoint.N_RCenterPT.X;
                b1 = onewall2.N_ArcPoint.N_RCenterPT.Y;
                if (curtype2 == POINT_TYPE.POINT_START)
                {
                    r = onewall2.N_ArcPoint_1.N_Radius;
                }
                else if (curtype2 == POINT_TYPE.POINT_END)
                {
                    r = onewall2.N_ArcPoint_2.N_Radius;
                }
                float totalWR2 = onewall2.N_ArcPoint.N_Radius;
                // As for onewall1, the offset is half of the arc wall's own width.
                if (r > totalWR2)
                    r = totalWR2 + onewall2.wallwidth / 2;
                else
                    r = totalWR2 - onewall2.wallwidth / 2;

                // Here onewall1's facing side line, from pt_b through pt_a, is cut against
                // onewall2's arc face.
                PointF newpt2 = getArcLinePt((PointF)pt_b, (PointF)pt_a, a1, b1, r);
                pt_c.X = pt_a.X = newpt2.X;
                pt_c.Y = pt_a.Y = newpt2.Y;
            }

            // Always returns true; the straight-wall checks in LinkWallOneLine are not applied
            // here.
            return true;
        }
        /// <summary>
        /// 弧形墙和普通墙直墙交点计算
        /// </summary>
        public bool LinkWallOneLine_Arc(PointH center, Wall onewall1, Wall onewall2)
        {
            // Only delegates, so LinkWallOneLine's arc branch and any other caller share one
            // implementation.
            return New_LinkWallOneLine_Arc(center, onewall1, onewall2);
        }

        //修改和平面墙或者弧面墙的连接
        public void calShareWall(PointH center,List<Wall> ShareWall)
        {
            //修改中心点的move外，其他的墙均按照内墙和外墙进行平移求交点
            POINT_TYPE onefrom;
            // Before rejoining, each wall's end at center is refilled and its side flag for that
            // end is cleared, start → left and end → right. This clears any flag LinkWallOneLine
            // set on an earlier pass.
            foreach (Wall curwall in ShareWall)
            {
                onefrom = curwall.PointType(center);
                if (onefrom == POINT_TYPE.POINT_START)
                {
                    curwall.FillWall(true);
                    curwall.setLeftSide(false);
                }
                else
                {
                    curwall.FillWall(false);
                    curwall.setRightSide(false);
                }
            }
            //需要对共享墙体进行角度排序，重新获取新的共享墙类
            Wall[] orderwall = null;
            // The walls are joined in angular order around center, each to the next, and then the
            // last to the first, closing the ring. The list must hold at least one wall, because
            // the closing call indexes its last element; a single wall is joined with itself.
            OrderByAngle(center, ShareWall, ref orderwall);
            for (int i = 0; i < orderwall.Count() - 1; i++)
            {
                Wall firtwall = orderwall[i];
                Wall nextwall = orderwall[i + 1];

                //包括圆弧情况也需要考虑进来，需要特殊处理
                LinkWallOneLine(center, firtwall, nextwall);
            }
            // With two walls the ring is (w0,w1) then (w1,w0), which joins both sides of the
            // corner.
            LinkWallOneLine(center, orderwall[orderwall.Count() - 1], orderwall[0]);
        }
        
        /// <summary>
        /// 根据角度排序共享墙
        /// </summary>
        public void OrderByAngle(PointH center, List<Wall> ShareWall ,ref Wall[] orderwall)
        {
            // Copies the list, so the caller's list keeps its order, but levelAngle is written on
            // every wall.
            orderwall = new Wall[ShareWall.Count];
            for (int i = 0; i < ShareWall.Count; i++)
            {
                orderwall[i] = ShareWall[i];
                PointH otherngpoint = orderwall[i].GetOtherPoint(center, true);
                // The sort key is the direction from center to the wall's other endpoint, as
                // returned by CalTool.GetLineAngle.
                orderwall[i].levelAngle = CalTool.GetLineAngle(center, otherngpoint);
            }

            // Bubble sort by levelAngle, ascending. For example, 90, 0, 270 becomes 0, 90, 270, so
            // the ring pairs are (0,90), (90,270) and (270,0).
            for (int i = 0; i < orderwall.Count() - 1; i++)
            {
                for (int j = 0; j < orderwall.Count() - i - 1; j++)
                {
                    if (orderwall[j].levelAngle > orderwall[j + 1].levelAngle)
                    {
                        Wall temp=orderwall[j];
                        orderwall[j] = orderwall[j + 1];
                        orderwall[j + 1] = temp;
                    }
                }
            }
        }

        //修改和平面墙或者弧面墙的连接
        public void ReCalWallShare(Wall self,PointH center,List<Wall> ShareWall)
        {
            // A free end with no neighbours needs no joint.
            if (ShareWall.Count < 1)
            {
                return;
            }
            // Appends self to the caller's list, which therefore grows by one.
            ShareWall.Add(self);
            
            //需要对共享墙体进行角度排序，重新获取新的共享墙类
            Wall[] orderwall = null;
            OrderByAngle(center, ShareWall, ref orderwall);
            
            for (int i = 0; i < orderwall.Count()-1; i++)
            {
                Wall firsttwall = orderwall[i];
                Wall nextwall = orderwall[i + 1];
                LinkWallOneLine(center, firsttwall, nextwall);
            }
            // Closes the ring from the last wall back to the first, as in calShareWall.
            LinkWallOneLine(center, orderwall[orderwall.Count()-1], orderwall[0]);
            
        }

        //找出与当前墙的共享墙
        public void FindShareWall(Wall self, List<Wall> listWall, ref List<Wall> ShareBgingWall, ref List<Wall> ShareEndWall)
        {
            // A wall touching self's start goes only into ShareBgingWall, even if it also touches
            // self's end. self is skipped by Equals.
            foreach (Wall onewall in listWall)
            {
                if (self.Equals(onewall))
                {
                    continue;
                }
                else if (onewall.PointType(self.getStartpoint()) != POINT_TYPE.POINT_NO)
                {
                    // CheckDW runs once for each neighbour, so self.DW ends up reflecting the last
                    // neighbour that matched.
                    ShareBgingWall.Add(onewall);
                    CheckDW(self, onewall);
                    continue;
                }
                else if (onewall.PointType(self.getEndpoint()) != POINT_TYPE.POINT_NO)
                {
                    ShareEndWall.Add(onewall);
                    CheckDW(self, onewall);
                    continue;
                }
            }
        }
        public void CheckDW(Wall self,Wall onewall )
        {
            // Only a wall styled "内墙" whose neighbour is styled "外墙" gets an offset: half the
            // width difference. For example, widths 240 and 120 give DW = 60. A "内墙" wall next to
            // any other style keeps its previous DW.
            if(self.getwallstyle().m_name == "内墙")
            {
                if(onewall.getwallstyle().m_name == "外墙")
                {
                    self.DW = (onewall.wallwidth - self.wallwidth) / 2;
                }
            }
            else
            {
                // Any wall not styled "内墙" has its offset cleared.
                self.DW = 0;
            }
        }
        public void New_ReCalAllData(House onehouse) //用于外墙连接
        {
            // Three passes: rebuild each wall's own data, join the walls at every shared endpoint,
            // then rebuild every room. After that, VALLELIA_CalWallMinLength runs over the
            // original list, which still includes the zero-length walls.
            List<Wall> walls = onehouse.getWallList(true);
            List<Wall> m_walls = new List<Wall>();
            List<Wall> wrongWalls = new List<Wall>();
            foreach (Wall curwall in walls)
            {
                double wfLength = ScenseBase.CalTool.GetLineLength(curwall.getStartpoint(), curwall.getEndpoint());
                // A wall whose endpoints coincide has its dimensions hidden and is deleted from
                // the scene's current house, and it is kept out of both the joint pass and the
                // room rebuild.
                if (wfLength == 0)
                {
                    curwall.New_SetShowDim(false, false);
                    m_scene.getcurhouse().delObject(curwall);
                    wrongWalls.Add(curwall);
                    continue;
                }
                // CAL_NO marks both ends as not yet joined for the pass below.
                curwall.CalState = CALWALL_STATE.CAL_NO;
                curwall.New_ReCalWallData();
                m_walls.Add(curwall);
            }
            //进行旋转后计算
            foreach (Wall onewall in m_walls)
            {
                //给两个点进行旋转
                Wall curwall = onewall;
                List<Wall> ShareBgingWall = new List<Wall>();
                List<Wall> ShareEndWall = new List<Wall>();
                // Neighbours are searched only among the valid walls, so deleted zero-length walls
                // take no part in any joint.
                FindShareWall(curwall, m_walls, ref ShareBgingWall, ref ShareEndWall);
                //圆弧墙会在这里重新获取两个端点

                if (curwall.CalState != CALWALL_STATE.CAL_START && curwall.CalState != CALWALL_STATE.CAL_ALL)
                {
                    ReCalWallShare(curwall, curwall.getStartpoint(), ShareBgingWall);
                    curwall.CalState = CALWALL_STATE.CAL_START;
                }
                // After the reset above, the start check passes and sets CAL_START, which lets
                // this end check pass too; CAL_ALL then marks both ends done.
                if (curwall.CalState != CALWALL_STATE.CAL_END && curwall.CalState != CALWALL_STATE.CAL_ALL)
                {
                    ReCalWallShare(curwall, curwall.getEndpoint(), ShareEndWall);
                    curwall.CalState = CALWALL_STATE.CAL_ALL;
                }
            }
            //重新计算房间面积
            List<Room> rooms=onehouse.GetRoomList();
            // Each room is rebuilt with its wall list minus the zero-length walls removed above.
            foreach (Room item in rooms)
            {
                List<Wall> walllist=new List<Wall>();
                List<Wall> itemWalls = item.getwalls();
                foreach (Wall wall in itemWalls)
                {
                    if (!wrongWalls.Contains(wall))
                    {
                        walllist.Add(wall);
                    }
                }
                item.New_ReSetAutoRoom(walllist);
            }
            //计算墙的长度的时候依然需要计算，在另外部分墙体投影计算的时候，有一部分墙会被覆盖
            walls.ForEach(x => x.VALLELIA_CalWallMinLength());
        }
        public void New_ReCalAllWall()
        {
            // Same joint pass as New_ReCalAllData, but on the current house only. It fills arc
            // walls instead of rebuilding wall data, keeps zero-length walls, and leaves rooms
            // alone.
            House onehouse = m_scene.getcurhouse();
            List<Wall> walls = onehouse.getWallList(true);
            foreach (Wall curwall in walls)
            {
                curwall.CalState = CALWALL_STATE.CAL_NO;
                curwall.New_Fill_Arc_Wall();
            }
            //进行旋转后计算
            foreach (Wall onewall in walls)
            {
                //给两个点进行旋转
                Wall curwall = onewall;
                List<Wall> ShareBgingWall = new List<Wall>();
                List<Wall> ShareEndWall = new List<Wall>();
                FindShareWall(curwall, walls, ref ShareBgingWall, ref ShareEndWall);
                //圆弧墙会在这里重新获取两个端点

                if (curwall.CalState != CALWALL_STATE.CAL_START && curwall.CalState != CALWALL_STATE.CAL_ALL)
                {
                    ReCalWallShare(curwall, curwall.getStartpoint(), ShareBgingWall);
                    curwall.CalState = CALWALL_STATE.CAL_START;
                }
                if (curwall.CalState != CALWALL_STATE.CAL_END && curwall.CalState != CALWALL_STATE.CAL_ALL)
                {
                    ReCalWallShare(curwall, curwall.getEndpoint(), ShareEndWall);
                    curwall.CalState = CALWALL_STATE.CAL_ALL;
                }
                // Doors, windows and balconies are laid out again once both ends of this wall have
                // been joined.
                curwall.ReCalDoorWindowBalcony();
            }
        }
        public void ReCalHouse(House onehouse)
        {
            New_ReCalAllData(onehouse);
        }
        public void ReCalAll()
        {
            // Every "house" object in the scene is recalculated in turn.
            List<House> houses = m_scene.getObjList("house").Cast<House>().ToList();
            foreach (House onehouse in houses)
            {
                ReCalHouse(onehouse);
            }
        }
        //是否是同种墙体，弧形墙相关的在另外一个类里面处理不再这里处理
        public bool wallstylesame(List<Wall> walls,List<Wall> inwalls,List<Wall> outwalls)
        {
            // With fewer than two walls the answer is true and neither output list is filled.
            if (walls.Count < 2)
                return true;

            // The flags start true and turn false when a wall of that style is found. Styles other
            // than "外墙" and "内墙" are ignored.
            bool IsOut = true;
            bool IsIn = true;
            foreach (Wall onewall in walls)
            {
                if (onewall.getwallstyle().m_name == "外墙")
                {
                    outwalls.Add(onewall);
                    IsOut = false;
                }
                if (onewall.getwallstyle().m_name == "内墙")
                {
                    inwalls.Add(onewall);
                    IsIn = false;
                }
            }
            // False only when both styles are present; for example, one "外墙" plus one "内墙" gives
            // false, and two "外墙" give true.
            if (!IsOut && !IsIn)
            {
                return false;
            }
            return true;
        }
        public float CalAreaSize(ref float userAreal)
        {
            // Returns the outer-wall area summed over all houses. userAreal, reset here, receives
            // the summed areal of every "floor" object flagged isRoomGround.
            float totalArea = 0;
            userAreal = 0;
            //只计算匹配的墙体
            List<House> houses = m_scene.getObjList("house").Cast<House>().ToList();
            foreach (House onehouse in houses)
            {
                totalArea += CalAreaSize(onehouse);
                List<Ground> grounds = onehouse.getObjList("floor").Cast<Ground>().ToList();
                foreach(Ground oneground in grounds)
                {
                    if (oneground.isRoomGround)
                    {
                        userAreal += oneground.areal;
                    }
                }
            }
            return totalArea;
        }

        public float CalAreaSize(House curhouse)
        {
            //计算掩膜层面积,与地面面积不同，其两条外墙严格按照外墙大小处理
            if (curhouse.getRoomList().Count == 0)
            {
                // A house without rooms contributes 0.
                return 0;
            }
            //只返回外墙
            List<Wall> unorderwalls = new List<Wall>();
            // The walls that outline the house are those in exactly one room with neither side
            // flag set.
            Room m_proom = new Room(m_scene, "房间");
            foreach (Wall curwall in curhouse.getWallList(true))
            {
                // LinkWallOneLine sets a side flag on the wider wall where two centre lines run
                // parallel, so such walls are left out here.
                if (m_proom.getRoomsByWall(curwall).Count == 1 && !curwall.getLeftSide() && !curwall.getRightSide())
                {
                    unorderwalls.Add(curwall);
                }
            }
            //排序
            List<PointH> orderpts = new List<PointH>();
            List<Wall> orderwalls = new List<Wall>();
            orderPts(unorderwalls, orderwalls, orderpts);
            //获取持久区外部Pts
            List<PointH> areapts = new List<PointH>();
            getAreaPts(orderpts, areapts, orderwalls);

            // Whatever CalAreal returns for the polygon is scaled down by 1,000,000; a 6000 × 5000
            // rectangle would give 30.
            float area = ScenseBase.cal.CalAreal(areapts) / 1000000.0f;
            return area;
        }
        public void orderPts(List<Wall> unorderwalls,List<Wall> orderwalls,List<PointH> orderpts)
        {
            // Chains the walls end to end, starting from the first wall's start and end points.
            // Each outer pass adds at most one wall, and walls that never touch the chain's last
            // point stay out.
            if (unorderwalls.Count < 1)
            {
                return;
            }
            orderwalls.Add(unorderwalls[0]);
            orderpts.Add(unorderwalls[0].getStartpoint());
            orderpts.Add(unorderwalls[0].getEndpoint());
            // Up to unorderwalls.Count passes are made; the chain grows only from its last point,
            // never from its first.
            for (int i = 0; i < unorderwalls.Count; i++)
            {
                foreach (Wall onewall in unorderwalls)
                {
                    if (orderwalls.Contains(onewall))
                    {
                        continue;
                    }
                    // A wall that joins the last point back to the first closes the loop: it is
                    // added without a new point. For example, A(p0→p1), B(p2→p1), C(p2→p0) give
                    // points p0, p1, p2 and walls A, B, C.
                    if ((onewall.getStartpoint() == orderpts[orderpts.Count - 1]
                        && onewall.getEndpoint() == orderpts[0])
                        || (onewall.getEndpoint() == orderpts[orderpts.Count - 1]
                        && onewall.getStartpoint() == orderpts[0]))
                    {
                        orderwalls.Add(onewall);
                        break;
                    }
                    else if (onewall.getStartpoint() == orderpts[orderpts.Count - 1])
                    {
                        orderpts.Add(onewall.getEndpoint());
                        orderwalls.Add(onewall);
                        break;
                    }
                    else if (onewall.getEndpoint() == orderpts[orderpts.Count - 1])
                    {
                        orderpts.Add(onewall.getStartpoint());
                        orderwalls.Add(onewall);
                        break;
                    }
                }
            }
        }
        public void getAreaPts(List<PointH> regionpts,List<PointH> areapts,List<Wall> walls)
        {
            // Builds a region from the ordered centre-line points (a fill closes the polyline),
            // then takes the corner on the outer side at each wall end.
            if (regionpts.Count < 1)
            {
                return;
            }
            GraphicsPath gp = new GraphicsPath();

            PointF[] pts = new PointF[regionpts.Count];
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = new PointF(regionpts[i].X, regionpts[i].Y);
            }
            gp.AddLines(pts);
            Region region = new Region(gp);

            foreach (Wall onewall in walls)
            {
                // If side 1's corner lies inside the centre-line outline, side 2 is the outer
                // face, so its corner is used; otherwise side 1's corner is used.
                if (region.IsVisible(onewall.getstart1point()))
                {
                    if (!areapts.Contains(onewall.getstart2point()))
                    {
                        areapts.Add(onewall.getstart2point());
                    }
                }
                else
                {
                    if (!areapts.Contains(onewall.getstart1point()))
                    {
                        areapts.Add(onewall.getstart1point());
                    }
                }
                if (region.IsVisible(onewall.getend1point()))
                {
                    if (!areapts.Contains(onewall.getend2point()))
                    {
                        areapts.Add(onewall.getend2point());
                    }
                }
                else
                {
                    if (!areapts.Contains(onewall.getend1point()))
                    {
                        areapts.Add(onewall.getend1point());
                    }
                }
            }
            // Region and GraphicsPath hold GDI+ handles, so both are disposed here.
            region.Dispose();
            gp.Dispose();
        }
        //移动墙体
        public void wallmove(PointH startPt, PointH endPt, PointH newstartPt, PointH newendPt)
        {
            // A temporary Wall named "temp" receives the old and new start pairs, then the old and
            // new end pairs. After that the whole current house is recalculated and redrawn.
            Wall tempWall = new Wall(m_scene, "temp");
            tempWall.calcal(startPt, newstartPt);
            tempWall.calcal(endPt, newendPt);
            ReCalHouse(m_scene.getcurhouse());
            redraw();
        }

        private void YYF_MoveWallPoint(PointH movestartPt,PointH catchpoint, Wall curwall)
        {
            // A move onto the same point does nothing.
            if (movestartPt == catchpoint)
                return;

            //判断墙体最短长度
            List<PointH> PTList = YYF_GetWallAllPoints();
            // Rejects the move if the new point lies within 150 of any other endpoint. For
            // example, an endpoint at (1000,0) blocks a move to (1100,0), which is only 100 away.
            // Remove takes out the first match of the moving point so it does not block itself.
            PTList.Remove(movestartPt);
            foreach (PointH item in PTList)
            {
                if (ScenseBase.CalTool.GetLineLength(catchpoint, item) <= 150)
                {
                    return;
                }
            }
            
            // YYF_GetWallByPoint sets each wall's Y_StartOrEnd and Y_StarOrEnd_Point, which the
            // loop reads to choose which end to move and which point stays fixed.
            List<Wall> walls =YYF_GetWallByPoint(movestartPt);
            List<Room> rooms = new List<Room>();
            Room room = new Room(m_scene, "房间");
            //主墙的相接墙体处理
            foreach (Wall onewall in walls)
            {
                if (onewall.Y_StartOrEnd)
                {
                    onewall.setstartPoint(catchpoint);
                }
                else
                {
                    onewall.setendPoint(catchpoint);
                }
                // Moves the wall's attached objects from the old position to catchpoint, relative
                // to the wall's fixed end.
                onewall.VALLELIA_MoveObject(onewall.Y_StarOrEnd_Point, movestartPt, catchpoint);

                //重算受影响房间的子地面及区域
                foreach (Room item in room.getRoomsByWall(onewall))
                {
                    if (!rooms.Contains(item))
                    {
                        rooms.Add(item);
                    }
                }
            }
            // Each affected room appears only once, and their grounds are recomputed through
            // m_CurWall before the house-wide joint pass.
            m_CurWall.VALLELIA_ReCalGround(rooms);

            ReCalHouse(m_scene.getcurhouse());
            redraw();
        }

        private void New_MoveWallPoint(PointH OldPT, PointH NewPT,Wall curwall)
        {
            //记录出水平及垂直对齐参考线
            m_scene.XLine = 0;
            // Both guide lines are cleared first, so they stay 0 unless a snap below sets them.
            m_scene.YLine = 0;
            // Only a free end, shared by fewer than two walls, is moved here.
            List<Wall> walls = YYF_GetWallByPoint(OldPT);
            //判断是末节点
            if (walls.Count < 2)
            {
                //寻找水平或者垂直参考线
                PointH startpoint = curwall.getStartpoint();
                PointH endpoint = curwall.getEndpoint();
                PointH CurWallPoint = null;
                if (startpoint == OldPT)
                    CurWallPoint = endpoint;
                if (endpoint == OldPT)
                    CurWallPoint = startpoint;
                
                // After the guide lines are cleared, an unchanged point returns without any
                // recalculation.
                if (OldPT == NewPT)
                {
                    return;
                }
                //计算右边点的墙参考线
                if (CurWallPoint != null)
                {
                    //计算垂直
                    if (CurWallPoint.X - 150 <= NewPT.X &&
                        CurWallPoint.X + 150 >= NewPT.X)
                    {
                        // A new point within 150 of the wall's other end on X, or on Y, is snapped
                        // onto that axis and the guide is shown. For example, with the other end
                        // at (2000,500), a move to (2100,3000) becomes (2000,3000) and XLine =
                        // 2000. NewPT, the caller's object, is changed in place.
                        m_scene.XLine = CurWallPoint.X;
                        NewPT.X = CurWallPoint.X;
                    }
                    //计算水平
                    if (CurWallPoint.Y - 150 <= NewPT.Y &&
                        CurWallPoint.Y + 150 >= NewPT.Y)
                    {
                        m_scene.YLine = CurWallPoint.Y;
                        NewPT.Y = CurWallPoint.Y;
                    }
                    //匹配点坐标
                    if (curwall.getStartpoint() == OldPT)
                    {
                        // Attached objects are moved from OldPT to NewPT relative to the fixed
                        // end, and then every house is recalculated.
                        curwall.setstartPoint(NewPT);
                        curwall.VALLELIA_MoveObject(curwall.getEndpoint(), OldPT, NewPT);
                    }
                    if (curwall.getEndpoint() == OldPT)
                    {
                        curwall.setendPoint(NewPT);
                        curwall.VALLELIA_MoveObject(curwall.getStartpoint(), OldPT, NewPT);
                    }
                    ReCalAll();
                    redraw();
                }
            }
        }

        public List<PointH> YYF_GetWallAllPoints()
        {
            // Collects the endpoints of the current house's walls.
            List<Wall> walls = m_scene.getcurhouse().getWallList(true);
            return YYF_GetWallAllPoints(walls);
        }

        /// <summary>
        /// 获取墙体所有端点
        /// </summary>
        public List<PointH> YYF_GetWallAllPoints(List<Wall> walls)
        {
            List<PointH> strpt = new List<PointH>();
            foreach (Wall onewall in walls)
            {
                PointH tempptH = onewall.getStartpoint();
                PointH tempptH1 = onewall.getEndpoint();
                // Contains keeps each endpoint only once, so two walls that share a corner add it
                // once.
                if (!strpt.Contains(tempptH))
                {
                    strpt.Add(tempptH);
                }
                if (!strpt.Contains(tempptH1))
                {
                    strpt.Add(tempptH1);
                }
            }
            return strpt;
        }

        public List<Wall> YYF_GetWallByPoint(PointH curpoint)//房间形状移动
        {
            // Matches endpoints exactly with Equals. As a side effect, it records on each matching
            // wall which end matched and its opposite end, for the move code.
            List<Wall> listWall = new List<Wall>();
            List<Wall> Allwalls = m_scene.getcurhouse().getWallList(true);
            foreach (Wall onewall in Allwalls)
            {
                // A wall with both ends on curpoint is flagged as matching at its start.
                if (onewall.getStartpoint().Equals(curpoint))
                {
                    onewall.Y_StartOrEnd = true;
                    onewall.Y_StarOrEnd_Point = onewall.getEndpoint();
                    if (!listWall.Contains(onewall))
                    {
                        listWall.Add(onewall);
                    }
                }
                else if (onewall.getEndpoint().Equals(curpoint))
                {
                    // Y_StarOrEnd_Point is always the end that stays fixed during a move.
                    onewall.Y_StartOrEnd = false;
                    onewall.Y_StarOrEnd_Point = onewall.getStartpoint();
                    if (!listWall.Contains(onewall))
                    {
                        listWall.Add(onewall);
                    }
                }
            }
            return listWall;
        }
        
        /// <summary>
        /// 返回以该点为端点的墙
        /// </summary>
        /// <param name="curpoint">节点</param>
        /// <param name="OptPT">在此节点移动时处理墙的辅助点</param>
        public List<Wall> VALLELIA_GetWallByPoint(PointH curpoint,ref PointH OptPT)
        {
            // Like YYF_GetWallByPoint but with a distance tolerance of 2. OptPT receives the exact
            // endpoint of the last wall newly added, and is left unchanged if no wall is near.
            List<Wall> listWall = new List<Wall>();
            List<Wall> Allwalls = m_scene.getcurhouse().getWallList(true);
            double D1, D2;
            foreach (Wall onewall in Allwalls)
            {
                D1 = ScenseBase.CalTool.GetLineLength(onewall.getStartpoint(), curpoint);
                // The start and end checks are independent, so a wall with both ends within 2 ends
                // up flagged as end-matching. It is still added only once, and OptPT keeps its
                // start point.
                if (D1 <= 2)
                {
                    onewall.Y_StartOrEnd = true;
                    onewall.Y_StarOrEnd_Point = onewall.getEndpoint();
                    if (!listWall.Contains(onewall))
                    {
                        listWall.Add(onewall);
                        OptPT = onewall.getStartpoint();
                    }
                }
                D2 = ScenseBase.CalTool.GetLineLength(onewall.getEndpoint(), curpoint);
                // Same test for the end; a wall matched at both ends keeps the end flags because
                // this check runs second.
                if (D2 <= 2)
                {
                    onewall.Y_StartOrEnd = false;
                    onewall.Y_StarOrEnd_Point = onewall.getStartpoint();
                    if (!listWall.Contains(onewall))
                    {
                        listWall.Add(onewall);
                        OptPT = onewall.getEndpoint();
                    }
                }
            }
            return listWall;
        }
    }
}
