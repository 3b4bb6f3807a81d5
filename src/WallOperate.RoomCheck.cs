/*
 * Builds rooms from chains of drawn walls, and keeps walls, rooms and their doors, windows and
 * balconies consistent when new walls meet old ones. buildRoomsFromChain, YYFroomcheck and
 * roomcheck take a chain and look for a route through the other walls that closes it, using
 * findroomwalls. They build a Room for each candidate outline, then keep or discard it by testing
 * wall midpoints and endpoints against the room's ground polygon as a GDI+ Region.
 * newmousedownroom splits the given walls and the current walls at each other's endpoints with
 * newbreakwall, then merges walls that end up identical and deletes the duplicates. Before it
 * runs, setcurrentwalls must fill m_curwallarray. All of them read and change the scene's current
 * house, plus the fields m_arraylist, m_curwallarray and m_createroom.
 */
using System;
using System.Collections.Generic;
using ScenseBase;
using CXML_XMLHelper;
using System.Drawing.Drawing2D;
using System.Drawing;
using CXMTDOOR;
using CYNENORWindow;
using CYNENORBalcony;
using System.Windows.Forms;

namespace ElteRel
{
  public partial class WallOperate : BaseOperate
    {
      #region 特殊处理
      /// <summary>
      /// Makes rooms from a chain of walls (lists) plus m_arraylist, closing the chain through
      /// walls from the walls list. Walls used by a finished pass are removed from walls, so the
      /// next findroomwalls call must find another route. Passes repeat until no route is found or
      /// a pass leaves lists2 empty.
      /// </summary>
      public void buildRoomsFromChain(List<Wall> lists, List<Wall> walls)
      {
          if (lists.Count < 1)
              return;
          // A closed chain needs no search: its first start equals its last end. Note that the
          // room takes its walls from m_arraylist here, not from lists.
          if (lists[0].getStartpoint() == lists[lists.Count - 1].getEndpoint())
          {
              Room m_createroom = new Room(m_scene, "房间");
              m_createroom.SetWalls(m_arraylist, null);
              m_scene.getcurhouse().AddRoom(m_createroom);
          }
          else
          {

              // templistwall starts as a copy of m_arraylist so that adding the route walls does
              // not change the field.
              List<Wall> templistwall = new List<Wall>();
              foreach (Wall w in m_arraylist)
              {
                  templistwall.Add(w);
              }

              List<PointH> start = new List<PointH>();
              start.Add(lists[0].getStartpoint());

              List<Wall> lists2 = new List<Wall>();

              // Searches from the chain's start to its end across walls; the route's walls are
              // appended to lists2. A null result means no route exists.
              PointH pt = findroomwalls(start, lists[lists.Count - 1].getEndpoint(), walls, lists2);

              while (pt!=null)
              {
                  foreach (Wall w in lists2)
                  {
                      templistwall.Add(w);
                  }
                
                  //生成房间
                  Room m_createroom = new Room(m_scene, "房间");
                  m_createroom.SetWalls(templistwall, null);
                  
                  //查找是否有附属墙体墙体。
                  List<Wall> llll = new List<Wall>();
                  // Every house wall that is not part of the new outline is collected in llll, to
                  // be tested against the room's ground polygon.
                  foreach (Wall w3 in m_scene.getcurhouse().getWallList(true))//登录得墙体
                  {
                      Wall w= w3;
                      if(templistwall.Contains(w))//新出现的六面墙体，附属墙体不算
                      {
                          continue;
                      }
                      else
                      {
                          llll.Add(w);
                      }
                  }
                  bool isneworold=true;
                  //老墙体改变
                  List<Wall>  jieoldwall = new List<Wall>();
                  foreach (Wall w in lists2)
                  {
                      jieoldwall.Add(w);
                  }
                  List<Wall> jieoldwall2 = new List<Wall>();
                  foreach (Wall w in llll)
                  {
                      // The Region fills the ground points as a closed figure, so IsVisible
                      // answers whether a point lies inside the room. For example, a wall from
                      // (0,0) to (4,2) is tested at its midpoint (2,1).
                      GraphicsPath gp = new GraphicsPath();
                      PointF[] arry = new PointF[m_createroom.getgroundpts().Count];
                      for (int i = 0; i < arry.Length; i++)
                          arry[i] = m_createroom.getgroundpts()[i];
                      gp.AddLines(arry);
                      Region re = new Region(gp);
                      // A wall counts as intruding if it is a chord whose two ends are on the
                      // outline and whose midpoint is inside. It also counts if one end is on the
                      // outline and the other is inside, or if both ends are inside. If both ends
                      // are on the outline but the midpoint is outside, the else-if branches are
                      // not tried and the wall is left alone.
                      if (m_createroom.getgroundpts().Contains(w.getStartpoint()) && m_createroom.getgroundpts().Contains(w.getEndpoint()))
                      {
                          PointH midpoint = new PointH((w.getStartpoint().X + w.getEndpoint().X) / 2, (w.getStartpoint().Y + w.getEndpoint().Y) / 2);
                          if (re.IsVisible(midpoint))
                          {
                              isneworold = false;
                              //老墙出，
                              if (!jieoldwall.Contains(w))
                              {
                                  jieoldwall2.Add(w);
                              }
                              continue;

                          }
                         
                      }
                      else if (m_createroom.getgroundpts().Contains(w.getStartpoint()) && re.IsVisible(w.getEndpoint()))
                      {
                          isneworold = false;
                          //老墙出，
                          if (!jieoldwall.Contains(w))
                          {
                              jieoldwall2.Add(w);
                          }
                          continue;
                      }
                      else if (m_createroom.getgroundpts().Contains(w.getEndpoint()) && re.IsVisible(w.getStartpoint()))
                      {
                          isneworold = false;
                          //老墙出，
                          if (!jieoldwall.Contains(w))
                          {
                              jieoldwall2.Add(w);
                          }
                          continue;
                      }
                      else if (re.IsVisible(w.getEndpoint()) && re.IsVisible(w.getStartpoint()))
                      {
                          isneworold = false;
                          //老墙出，
                          if (!jieoldwall.Contains(w))
                          {
                              jieoldwall2.Add(w);
                          }
                          continue;
                      }
                  }



                  //老墙不改变
                  if (isneworold)
                  {
                      m_scene.getcurhouse().AddRoom(m_createroom);
                  }
                  else//附属墙体与新墙体冲突，老墙体改变可能
                  {
                      //判断是否是老墙修改
                      bool isoldewall = false;
                      int ceshi = 0;
                      int ceshi2 = 0;
                      // Only the count comparison after this loop decides the outcome. ceshi
                      // counts intruding walls that have a left or right side set, and ceshi2
                      // counts their endpoints lying on the outline. Example: one sided wall
                      // touching the outline at one end gives 1 and 1, so the room is kept. The
                      // same wall touching at both ends gives 1 and 2, so it is dropped. An empty
                      // jieoldwall2 gives 0 and 0, so the room is kept.
                      foreach (Wall w in jieoldwall2)
                      {
                          if (w.getLeftSide() || w.getRightSide())
                          {
                              ceshi++;
                              isoldewall = true;
                          }
                          if (m_createroom.getgroundpts().Contains(w.getStartpoint()))
                          {
                              ceshi2++;
                              isoldewall = false;
                          }
                          if (m_createroom.getgroundpts().Contains(w.getEndpoint()))
                          {
                              ceshi2++;
                              isoldewall = false;
                          }
                      }
                      if (ceshi == ceshi2)
                      {
                          isoldewall = true;
                      }
                      else
                      {
                          isoldewall = false;
                      }
                      if (isoldewall)
                      {
                          m_scene.getcurhouse().AddRoom(m_createroom);
                      }

                      else
                      {
                          //不是老墙，跳过
                          m_scene.getcurhouse().delObject(m_createroom.getground());

                          PointH walkPoint = null;
                          PointH endJunction = null;
                          // Finds where the route meets the intruding walls. The first shared
                          // endpoint becomes walkPoint, and the next distinct one becomes
                          // endJunction. The search stops once both are known.
                          foreach (Wall w in lists2)
                          {
                              foreach (Wall w2 in jieoldwall2)
                              {

                                  if (w2 == w)
                                  {
                                      continue;
                                  }
                                  if (w.getStartpoint() == w2.getStartpoint() || w.getStartpoint() == w2.getEndpoint())
                                  {
                                      if (walkPoint == null)
                                      {
                                          walkPoint = w.getStartpoint();
                                      }
                                      else if (endJunction == null)
                                      {
                                          if (walkPoint != w.getStartpoint())
                                          {
                                              endJunction = w.getStartpoint();
                                          }
                                      }
                                  }
                                  if (w.getEndpoint() == w2.getStartpoint() || w.getEndpoint() == w2.getEndpoint())
                                  {
                                      if (walkPoint == null)
                                      {
                                          walkPoint = w.getEndpoint();
                                      }
                                      else if (endJunction == null)
                                      {
                                          if (walkPoint != w.getEndpoint())
                                          {
                                              endJunction = w.getEndpoint();
                                          }
                                      }
                                  }
                                  
                              }
                              if (walkPoint != null && endJunction != null)
                              {
                                  break;
                              }

                          }


                          List<Wall> oldlist = new List<Wall>();
                          // The walk starts at walkPoint. If the loop above found no junction,
                          // walkPoint is null, the walk finds no wall and no room is made from lists2.
                          PointH pt2 = walkPoint == null ? null : walkPoint.Clone();
                          Wall lastwall = null;
                          bool isover = false;
                          
                          // The walk follows lists2 wall by wall from walkPoint until it reaches
                          // endJunction. If it gets stuck, the walls walked so far are dropped from
                          // lists2 and the walk ends.
                          do
                          {
                             // Each step takes the first unused route wall that touches walkPoint
                             // and moves walkPoint to that wall's other end.
                             lastwall = null;
                              //遍历  
                              foreach (Wall o in lists2)
                              {
                                  if (oldlist.Contains(o))//去重
                                      continue;
                                  if (walkPoint == o.getStartpoint() || walkPoint == o.getEndpoint())
                                  {
                                      oldlist.Add(o);
                                      lastwall = o;
                                      walkPoint = o.GetOtherPoint(walkPoint, true);
                                      if(walkPoint==endJunction)
                                      {
                                          isover=true;
                                      }
                                      break;
                                  }
                              }
                              // No wall continues the walk, so the walls walked so far are taken
                              // out of lists2 and oldlist is emptied. The loop then ends with
                              // nothing kept.
                              if (lastwall == null)
                              {
                                  //清空
                                  foreach (Wall o in oldlist)
                                  {
                                      lists2.Remove(o);
                                  }
                                  oldlist.Clear();
                                  walkPoint = pt2 == null ? null : pt2.Clone();
                                  isover = true;
                              }

                              if (isover)
                              {
                                  break;
                              }

                          } while (lastwall!=null || !isover);
                          // lists2 now holds only the stretch between the two junctions, or
                          // nothing if the walk got stuck.
                          lists2.Clear();
                          foreach (Wall o in oldlist)
                          {
                              lists2.Add(o);
                          }
                      }
                  }

                  //处理剩余的数据
                  if (lists2.Count >0)
                  {

                      foreach (Wall o in lists2)
                      {
                          walls.Remove(o);
                      }
                      start.Clear();
                      start.Add(lists[0].getStartpoint());
                      lists2.Clear();
                  templistwall = new List<Wall>();
                  foreach (Wall w in m_arraylist)
                  {
                      templistwall.Add(w);
                  }
                  }
                  else
                  {
                      break;
                  }

                  pt = findroomwalls(start, lists[lists.Count - 1].getEndpoint(), walls, lists2);
              }
          }
      }

      /// <summary>
      /// Searches layer by layer for a route of walls from any point in startpts to endpt. On
      /// success it appends the route to newwalls, starting with the wall that reaches endpt and
      /// ending with the wall at the start, and it returns a clone of the start point used.
      /// Example: A (0,0)-(1,0), B (1,0)-(1,1), start (0,0), end (1,1). The first layer reaches
      /// (1,0). The recursion adds B and returns (1,0). This level then adds A and returns (0,0),
      /// so newwalls is [B, A].
      /// </summary>
      public PointH findroomwalls(List<PointH> startpts, PointH endpt, List<Wall> walls, List<Wall> newwalls)
      {
          if (walls.Count < 1)
              return null;
          foreach (PointH start in startpts)
          {
              foreach (Wall wall in walls)
              {
                  // A wall joining a start point directly to endpt ends the search at this layer.
                  if ((wall.getStartpoint() == start && wall.getEndpoint() == endpt) ||
                        (wall.getEndpoint() == start && wall.getStartpoint() == endpt))
                  {
                      newwalls.Add(wall);
                      return start.Clone();
                  }
              }
          }
          List<PointH> newstart = new List<PointH>();
          List<Wall> newlist = new List<Wall>();
          // newlist is the wall pool for the next layer; walls used to step out of this layer are
          // removed from it.
          foreach (Wall wall in walls)
          {
              newlist.Add(wall);
          }
          foreach (PointH start in startpts)
          {
              foreach (Wall wall in walls)
              {
                  // Walls with both ends among the current start points are skipped, so the
                  // frontier never steps back along the current layer.
                  if (startpts.Contains(wall.getStartpoint()) && startpts.Contains(wall.getEndpoint()))
                  continue;
                  if (wall.getStartpoint() == start || wall.getEndpoint() == start)
                  {
                      // Only the first wall to reach a given point is consumed. A later wall
                      // reaching the same point stays in newlist and can be used at deeper layers.
                      if (!newstart.Contains(wall.GetOtherPoint(start, true)))
                      {
                          newstart.Add(wall.GetOtherPoint(start, true));
                          newlist.Remove(wall);
                      }

                  }
              }
          }
          if (newstart.Count == 0)
              return null;
          PointH findfor = new PointH();
          findfor = findroomwalls(newstart, endpt, newlist, newwalls);
          if (null != findfor)
          {
              // The deeper layer returned the frontier point it started from. That point becomes
              // the target here, so this layer adds the wall linking one of its start points to
              // it.
              endpt = findfor.Clone();
              foreach (PointH start in startpts)
              {
                  foreach (Wall wall in walls)
                  {
                      if ((wall.getStartpoint() == start && wall.getEndpoint() == endpt) ||
                            (wall.getEndpoint() == start && wall.getStartpoint() == endpt))
                      {
                          newwalls.Add(wall);
                          return start.Clone();
                      }
                  }
              }
              return null;
          }
          else
          {
              return null;
          }

      }

      /// <summary>
      /// Rebuilds the join at pt between the walls from walls that end there. Each wall's doors,
      /// windows and balconies are detached before calShareWall and reattached afterwards.
      /// </summary>
      public void reCalcrossWall(PointH pt, List<Wall> walls)
      {
          List<Wall> crosswalls = new List<Wall>();
          foreach (Wall w in walls)
          {
              if (w.getStartpoint() == pt || w.getEndpoint() == pt)
              {
                  crosswalls.Add(w);
              }
          }
          // A single wall, or none, has no shared corner to compute.
          if (crosswalls.Count < 2)
              return;
          // windowlist holds one object list per crossing wall, in the same order as crosswalls.
          // The index in the second loop relies on this to give each object back to its own wall.
          List<List<DrawObject>> windowlist = new List<List<DrawObject>>();
          foreach (Wall w in crosswalls)
          {
              List<DrawObject> _objs = new List<DrawObject>();
              foreach (DrawObject o in w.getwallobjs())
              {
                  _objs.Add(o);
                  if (o.gettype() == Object_Type.wall_door)
                  {
                      w.RemoveDoor(o as DOOR);
                  }
                  if (o.gettype() == Object_Type.wall_window)
                  {
                      w.RemoveWindow(o as WINDOW);
                  }
                  if (o.gettype() == Object_Type.wall_balcony)
                  {
                      w.RemoveBalcony(o as BALCONY);
                  }
              }
              windowlist.Add(_objs);
          }
          calShareWall(pt, crosswalls);
          int index = 0;
          foreach (Wall w in crosswalls)
          {
              List<DrawObject> _objs = windowlist[index];
              foreach (DrawObject o in _objs)
              {
                  if (o.gettype() == Object_Type.wall_door)
                  {
                      w.addDoor(o as DOOR);
                  }
                  if (o.gettype() == Object_Type.wall_window)
                  {
                      w.addWindow(o as WINDOW);
                  }
                  if (o.gettype() == Object_Type.wall_balcony)
                  {
                      w.addBalcony(o as BALCONY);
                  }
                  // The layout is recalculated after each object is added. A wall without doors,
                  // windows or balconies is not recalculated here.
                  w.ReCalDoorWindowBalcony();
              }
              index++;
          }
          windowlist.Clear();
      }

      /// <summary>
      /// Fills m_curwallarray with the given walls. newmousedownroom later adds to and removes from
      /// that list, not the caller's.
      /// </summary>
      public void setcurrentwalls(List<Wall> walls)
      {
          m_curwallarray.Clear();
          foreach (Wall wall in walls)
          {
              m_curwallarray.Add(wall);
          }
      }

      /// <summary>
      /// Splits the given walls and the current walls at each other's endpoints, so that
      /// overlapping walls become identical pieces. Each identical pair is then merged into the
      /// given wall. The points where splits or shared endpoints occurred are collected in p.
      /// </summary>
      public void newmousedownroom(List<Wall> walls)
      {
          List<PointH> p = new List<PointH>();
          List<Wall> delfc = new List<Wall>();
          //查找与分割点构成90度的交点
          List<PointH> fenge = new List<PointH>();

          // fenge and fenge2 hold the distinct endpoints of the given walls and of the current
          // walls.
          foreach (Wall w2 in walls)
          {
              if (!fenge.Contains(w2.getStartpoint()))
              {
                  fenge.Add(w2.getStartpoint());
              }
              if (!fenge.Contains(w2.getEndpoint()))
              {
                  fenge.Add(w2.getEndpoint());
              }
          }


          List<PointH> fenge2 = new List<PointH>();
          foreach (Wall w2 in m_curwallarray)
          {
              if (!fenge2.Contains(w2.getStartpoint()))
              {
                  fenge2.Add(w2.getStartpoint());
              }
              if (!fenge2.Contains(w2.getEndpoint()))
              {
                  fenge2.Add(w2.getEndpoint());
              }
          }
          // A given wall's endpoint splits the first current wall it lies inside. Such a point is
          // not an endpoint of that wall, and CalTool.Get2LineAngle returns 0 for start to point
          // and point to end.
          foreach (PointH pt in fenge)
          {
              PointH pt2 = pt;
              foreach (Wall w2 in m_curwallarray)
              {
                  if (pt2 != w2.getStartpoint() && pt2 != w2.getEndpoint() && CalTool.Get2LineAngle(w2.getStartpoint(), pt2, pt2, w2.getEndpoint()) == 0)
                  {
                      // The split point joins fenge2 so the second pass can split the given walls
                      // there as well.
                      fenge2.Add(pt2);
                      if (!p.Contains(pt2))
                      {
                          p.Add(pt2);
                      }
                      Wall yyy = newbreakwall(w2, pt2, true);
                      yyy.unSelected();
                      m_curwallarray.Add(yyy);
                      addWall(yyy);
                      // The break right after adding to m_curwallarray ends the foreach before its
                      // enumerator moves on, and it limits each point to a single split.
                      break;
                  }
                  //如果该点与图形的某个点重合，则将计算后删除


                  if (pt2 == w2.getStartpoint() || pt2 == w2.getEndpoint())
                  {
                      //需要为这样的情况选择墙，如果选择墙与为分割墙的交点为图形某端点则此点为分割点

                      if (!p.Contains(pt2))
                      {
                          p.Add(pt2);
                      }

                  }
              }
          }



          // This mirrors the first pass: each current-wall endpoint, including the new split
          // points, splits the first given wall it lies inside.
          foreach (PointH pt2 in fenge2)
          {
              foreach (Wall w2 in walls)
              {
                  if (pt2 != w2.getStartpoint() && pt2 != w2.getEndpoint() && CalTool.Get2LineAngle(w2.getStartpoint(), pt2, pt2, w2.getEndpoint()) == 0)
                  {
                      fenge.Add(pt2);
                      if (!p.Contains(pt2))
                      {
                          p.Add(pt2);
                      }
                      Wall yyy = newbreakwall(w2, pt2, true);
                      walls.Add(yyy);
                      addWall(yyy);
                      break;
                  }
                  //如果该点与图形的某个点重合，则将计算后删除


                  if (pt2 == w2.getStartpoint() || pt2 == w2.getEndpoint())
                  {
                      //需要为这样的情况选择墙，如果选择墙与为分割墙的交点为图形某端点则此点为分割点

                      if (!p.Contains(pt2))
                      {
                          p.Add(pt2);
                      }

                  }
              }
          }
          List<Wall> newdellist = new List<Wall>();
          foreach (Wall w in walls)
          {
              foreach (Wall w22 in m_curwallarray)
              {
                  // Walls match on coordinates in either direction. For example, (0,0)-(5,0)
                  // matches (5,0)-(0,0).
                  PointH pt1S = w.getStartpoint().Clone();
                  PointH pt1E = w.getEndpoint().Clone();
                  PointH pt2S = w22.getStartpoint().Clone();
                  PointH pt2E = w22.getEndpoint().Clone();
                  if (!(
                      (pt1S.X == pt2S.X && pt1S.Y == pt2S.Y && pt1E.X == pt2E.X && pt1E.Y == pt2E.Y)
                      ||
                      (pt1E.X == pt2S.X && pt1E.Y == pt2S.Y && pt1S.X == pt2E.X && pt1S.Y == pt2E.Y)))
                  { continue; }

                  {
                      
                      // This Room exists only so getRoomsByWall can be called on it; it is not
                      // added to the house.
                      Room r = new Room(m_scene,"fangjian");
                      List<Room> rooms = r.getRoomsByWall(w22);
                      List<Wall> newwaalls = new List<Wall>();
                      // Every room that owns the existing wall takes the drawn wall in its place,
                      // since the existing wall is deleted below.
                      foreach (Room room1 in rooms)
                      {
                          newwaalls.Clear();
                          foreach (Wall ww2 in room1.getwalls())
                          {
                              newwaalls.Add(ww2);//获取房间中所有的墙，并将分割墙移除

                          }
                          newwaalls.Remove(w22);


                          foreach (DrawObject o2 in w22.getwallobjs())//将分割墙体附属设施放入图形墙体
                          {
                              DrawObject o = o2;
                              if (o.gettype() == Object_Type.wall_door)
                              {
                                  w.addDoor(o as DOOR);
                              }
                              if (o.gettype() == Object_Type.wall_window)
                              {
                                  w.addWindow(o as WINDOW);
                              }
                              if (o.gettype() == Object_Type.wall_balcony)
                              {
                                  w.addBalcony(o as BALCONY);
                              }
                              w.ReCalDoorWindowBalcony();
                          }
                          newwaalls.Add(w);//将要加入房间的墙体是分割了的墙。
                          room1.getwalls().Clear();
                          room1.SetWalls(newwaalls, room1.getground());//房间加墙，地面加墙
                      }

                  }


                  // Removing w22 while enumerating m_curwallarray is only valid because of the
                  // break that follows. As a result each given wall absorbs at most one current
                  // wall.
                  m_curwallarray.Remove(w22);//删除分割墙
                  delfc.Add(w22);//将被分割墙列入“删除”列表
                  break;

              }
          }
          foreach (Wall w2 in delfc)
          {
              {
                  // Only walls the house still lists are deleted.
                  if (m_scene.getcurhouse().getWallList(true).Contains(w2))
                  {
                      m_scene.getcurhouse().delObject(w2);
                  }
              }
          }
          // The joins at split and shared points are recomputed only after the duplicate walls are
          // gone.
          foreach (PointH pt2 in p)
          {
              reCalcrossWall(pt2);
          }


          foreach (Wall w in newdellist)
          {
              m_curwallarray.Add(w);//将分割墙加入当前墙体列表
          }
          // m_curwallarray is left empty, so setcurrentwalls must be called before the next run.
          m_curwallarray.Clear();//清空当前墙体列表，以备后用

          m_createroom = new Room(m_scene, "房间");//生成房间
          redraw();
          FinishCreate();
      }

      /// <summary>
      /// Splits w at pt with breakWall and returns the new piece. Rooms that owned w are found
      /// before the split, then each gets the new piece added next to w and is rebuilt on its own
      /// ground.
      /// </summary>
      public Wall newbreakwall(Wall w, PointH pt, bool isnew)
      {
          Room r = new Room(m_scene, "name");
          List<Room> rooms = r.getRoomsByWall(w);
          Wall ynew = breakWall(w, pt); //ynew是破坏墙体生成的新墙体
          if (rooms.Count != 0)//原有墙体被分割
          {
              foreach (Room r3 in rooms)
              {
                   List<Wall> newwalls = new List<Wall>();
                  foreach (Wall w2 in r3.getwalls()) //将分割出来的墙加入房间墙列表
                  {
                      newwalls.Add(w2);
                  }
                  newwalls.Add(ynew);
                  Ground grund = r3.getground();
                  r3.SetWalls(newwalls, grund);//设置新墙，重画地面


              }
          }
          return ynew;

      }


      /// <summary>
      /// Makes rooms from the chain lists. If every chain wall's midpoint lies inside an existing
      /// room, that room's walls are used to split it, and the existing room is left in place.
      /// Otherwise a closed chain of at least three walls becomes a room directly. Failing that,
      /// candidate outlines are tried against the other walls in the scene.
      /// </summary>
      public void YYFroomcheck(List<Wall> lists)
      {

          if (lists.Count < 1)
              return;
          List<DrawObject> rooms = m_scene.getcurhouse().getRoomList();
          foreach (Room room in rooms)
          {
              GraphicsPath gp = new GraphicsPath();
              PointF[] arry = new PointF[room.getgroundpts().Count];
              for (int i = 0; i < arry.Length; i++)
                  arry[i] = room.getgroundpts()[i];
              gp.AddLines(arry);
              Region re = new Region(gp);

              bool isset = true;
              foreach (Wall wall in lists)
              {
                  PointH pt1 = wall.getStartpoint();
                  PointH pt2 = wall.getEndpoint();
                  PointH midpoint = new PointH((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
                  if (!re.IsVisible(midpoint))
                  {
                      isset = false;
                      break;
                  }
              }
              re.Dispose();
              gp.Dispose();
              if (!isset)
                  continue;
              {
                  PointH chainStart = lists[0].getStartpoint();
                  PointH chainEnd = lists[lists.Count - 1].getEndpoint();
                  List<Wall> allwalls = room.getwalls();

                  // This is the findroomwalls overload that returns a list of candidate wall lists
                  // rather than a single route.
                  List<List<Wall>> objlist2 = findroomwalls(chainStart, chainEnd, lists, allwalls);

                  foreach (List<Wall> objlist_in in objlist2)
                  {
                      List<Wall> lists2 = objlist_in;
                      // An outline needs at least three walls to count here. Smaller lists are
                      // dropped.
                      if (lists2.Count > 2)
                      {
                          Room m_createroom = new Room(m_scene, "房间");
                          m_createroom.SetWalls(lists2, null);
                          m_scene.getcurhouse().AddRoom(m_createroom);
                      }
                  }
                  // Only the first room holding the chain is used.
                  return;
              }
          }
          PointH lastp = lists[0].getStartpoint();
          PointH endp = lists[lists.Count - 1].getEndpoint();
          // A chain whose start equals its end is already a closed outline; with fewer than three
          // walls it makes no room.
          if (lastp == endp)//规定添加的点与添加种子点相同
          {
              if (lists.Count < 3)
                  return;
              Room m_createroom = new Room(m_scene, "房间");
              m_createroom.SetWalls(lists, null);
              m_scene.getcurhouse().AddRoom(m_createroom);
              return;
          }


          List<Wall> selectwalls = m_scene.getNoSelfWallList(lists);//除去新生成walllist墙体之前的墙体
          List<List<Wall>> objlist = findroomwalls(lastp, endp, lists, selectwalls);
          // Each candidate is added as a room and kept only if no wall from another candidate,
          // other than walls it shares, has its midpoint inside it. A kept candidate ends the
          // search; a rejected one is removed together with its ground.
          foreach (List<Wall> lists2 in objlist)
          {
              Room m_createroom = new Room(m_scene, "房间");
              m_createroom.SetWalls(lists2, null);
              m_scene.getcurhouse().AddRoom(m_createroom);
              m_createroom.getgroundpts();
              GraphicsPath gp = new GraphicsPath();
              PointF[] arry = new PointF[m_createroom.getgroundpts().Count];
              for (int i = 0; i < arry.Length; i++)
                  arry[i] = m_createroom.getgroundpts()[i];
              gp.AddLines(arry);
              Region re = new Region(gp);

              bool isset = true;
              foreach (List<Wall> lists22 in objlist)
              {
                  if (lists2 == lists22)
                  {
                      continue;
                  }
                  foreach (Wall wall in lists22)
                  {
                      if (lists2.Contains(wall))
                          continue;
                      PointH pt1 = wall.getStartpoint();
                      PointH pt2 = wall.getEndpoint();
                      PointH midpoint = new PointH((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
                      if (re.IsVisible(midpoint))
                      {
                          isset = false;
                          break;
                      }
                  }
                  if (!isset)
                      break;

              }
              re.Dispose();
              gp.Dispose();
              if (isset)
              {
                  break;
              }
              else
              {
                  m_scene.getcurhouse().getRoomList().Remove(m_createroom);
                  m_scene.getcurhouse().delObject(m_createroom.getground());

              }
          }
      }

      /// <summary>
      /// Works like YYFroomcheck, except that the existing room holding the chain is removed with
      /// its ground before the rooms split from it are added. isnew is not read.
      /// </summary>
      public void roomcheck(List<Wall> lists, bool isnew)
      {

          if (lists.Count < 1)
              return;

          List<DrawObject> rooms = m_scene.getcurhouse().getRoomList();
          foreach (Room room in rooms)
          {
              GraphicsPath gp = new GraphicsPath();
              PointF[] arry = new PointF[room.getgroundpts().Count];
              for (int i = 0; i < arry.Length; i++)
                  arry[i] = room.getgroundpts()[i];
              gp.AddLines(arry);
              Region re = new Region(gp);

              bool isset = true;
              foreach (Wall wall in lists)
              {
                  PointH pt1 = wall.getStartpoint();
                  PointH pt2 = wall.getEndpoint();
                
                  PointH midpoint=new PointH((pt1.X+pt2.X)/2,(pt1.Y+pt2.Y)/2);
                  if (!re.IsVisible(midpoint))
                  {
                      isset = false;
                      break;
                  }
              }
              re.Dispose();
              gp.Dispose();
              if (!isset)
                  continue;
                  {
                      PointH chainStart = lists[0].getStartpoint();
                      PointH chainEnd = lists[lists.Count - 1].getEndpoint();
                      List<Wall> allwalls = room.getwalls();

                      List<List<Wall>> objlist2 = findroomwalls(chainStart, chainEnd, lists, allwalls);

                      // The room is removed from the list being enumerated. The return below ends
                      // the loop, so the enumeration never continues past the change.
                      m_scene.getcurhouse().getRoomList().Remove(room);
                      m_scene.getcurhouse().delObject(room.getground());
                      foreach (List<Wall> objlist_in in objlist2)
                      {
                          List<Wall> lists2 = objlist_in;
                          // Fewer than three walls cannot enclose an area, so such candidates make
                          // no room.
                          if (lists2.Count > 2)
                          {
                              Room m_createroom = new Room(m_scene, "房间");
                              m_createroom.SetWalls(lists2, null);
                              m_scene.getcurhouse().AddRoom(m_createroom);
                          }
                      }
                      return;
                  }
          }
          PointH lastp = lists[0].getStartpoint();
          PointH endp = lists[lists.Count - 1].getEndpoint();
          // A chain whose start equals its end closes on itself; with fewer than three walls it
          // makes no room.
          if (lastp == endp)//规定添加的点与添加种子点相同
          {
              if (lists.Count < 3)
                  return;
              Room m_createroom = new Room(m_scene, "房间");
              m_createroom.SetWalls(lists,null);
              m_scene.getcurhouse().AddRoom(m_createroom);
              return;
          }


          List<Wall> selectwalls = m_scene.getNoSelfWallList(lists);//除去新生成walllist墙体之前的墙体
          List<List<Wall>> objlist = findroomwalls(lastp, endp, lists, selectwalls);
          // The first candidate that contains no other candidate's wall midpoint is kept. Each
          // failed candidate's room and ground are removed before the next one is tried.
          foreach (List<Wall> lists2 in objlist)
          {
              Room m_createroom = new Room(m_scene, "房间");
              m_createroom.SetWalls(lists2, null);
              m_scene.getcurhouse().AddRoom(m_createroom);
              m_createroom.getgroundpts();
              GraphicsPath gp = new GraphicsPath();
              PointF[] arry = new PointF[m_createroom.getgroundpts().Count];
              for (int i = 0; i < arry.Length; i++)
                  arry[i] = m_createroom.getgroundpts()[i];
              gp.AddLines(arry);
              Region re = new Region(gp);

              bool isset = true;
              foreach (List<Wall> lists22 in objlist)
              {
                  if (lists2 == lists22)
                  {
                      continue;
                  }
                  foreach (Wall wall in lists22)
                  {
                      if (lists2.Contains(wall))
                          continue;
                      PointH pt1 = wall.getStartpoint();
                      PointH pt2 = wall.getEndpoint();
                      PointH midpoint = new PointH((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
                      if (re.IsVisible(midpoint))
                      {
                          isset = false;
                          break;
                      }
                  }
                  if (!isset)
                      break;
                  
              }
              re.Dispose();
              gp.Dispose();
              if (isset)
              {
                  break;
              }
              else
              {
                  m_scene.getcurhouse().getRoomList().Remove(m_createroom);
                  m_scene.getcurhouse().delObject(m_createroom.getground());
               
              }
          }
      }
      #endregion
    }
}
