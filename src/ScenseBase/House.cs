/*
 * One house, with its objects kept in lists keyed by ClassName. getObjList creates a missing list
 * on first use. addObject appends and addObjectBack puts the object first, and neither adds an
 * object twice. delObject removes an object from every list. The house also snaps points to wall
 * points and finds which floor or room contains a point.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElteRel;

namespace ScenseBase
{
    /// <summary>
    /// One house of the plan: its objects kept in lists by class name ("wall", "room", "floor",
    /// "door", "window", "balcony", "composegroup", "textline").
    /// </summary>
    public class House : DrawObject
    {
        private Dictionary<string, List<DrawObject>> m_objlists = new Dictionary<string, List<DrawObject>>();
        public float m_floorheigth = 2800;

        public House(Scene sc, string name)
            : base(sc, name)
        {
            ClassName = "house";
        }

        /// <summary>
        /// Never returns null. An unknown type creates and stores an empty list, so even a lookup
        /// adds a key.
        /// </summary>
        public List<DrawObject> getObjList(string type)
        {
            List<DrawObject> list;
            if (!m_objlists.TryGetValue(type, out list))
            {
                list = new List<DrawObject>();
                m_objlists[type] = list;
            }
            return list;
        }

        public List<DrawObject> getObectList()
        {
            // Concatenates all lists in dictionary order and builds a new list on every call.
            return m_objlists.Values.SelectMany(l => l).ToList();
        }

        public void addObject(DrawObject o)
        {
            // The list is chosen by ClassName at the time of adding. If ClassName changes later
            // the object stays in its old list, though delObject still finds it because it
            // searches every list.
            List<DrawObject> list = getObjList(o.ClassName);
            if (!list.Contains(o))
            {
                list.Add(o);
            }
        }

        internal void addObjectBack(DrawObject o)
        {
            List<DrawObject> list = getObjList(o.ClassName);
            if (!list.Contains(o))
            {
                list.Insert(0, o);
            }
        }

        public void delObject(DrawObject o)
        {
            foreach (List<DrawObject> list in m_objlists.Values)
            {
                list.Remove(o);
            }
        }

        public void AddRoom(Room r)
        {
            addObject(r);
        }

        public List<DrawObject> getRoomList()
        {
            return getObjList("room");
        }

        public List<Room> GetRoomList()
        {
            return getRoomList().Cast<Room>().ToList();
        }

        public List<Wall> getWallList(bool b)
        {
            // Cast<Wall> throws InvalidCastException if anything in the "wall" list is not a Wall.
            return getObjList("wall").Cast<Wall>().ToList();
        }

        public List<DrawObject> getTextLineList()
        {
            return getObjList("textline");
        }

        public float getfloorheigth()
        {
            return m_floorheigth;
        }

        public DrawObject FindCloneByFater(DrawObject o)
        {
            // Returns the first object in any list whose m_fater is o, or null if no clone of o
            // exists.
            return getObectList().FirstOrDefault(d => d.m_fater == o);
        }

        public PointH New_CatchWall_AllPoint(PointH p, int len)
        {
            return New_CatchWall_AllPoint(new List<PointH>(), p, new List<PointH>(), len);
        }

        public PointH New_CatchWall_AllPoint(PointH p, List<PointH> ignore, int len)
        {
            return New_CatchWall_AllPoint(new List<PointH>(), p, ignore, len);
        }

        /// <summary>
        /// Snaps p to the nearest wall point (ends and face corners) or extra point within len;
        /// points in ignore are skipped. Returns a copy of the snapped point, or p itself.
        /// </summary>
        public PointH New_CatchWall_AllPoint(List<PointH> pts, PointH p, List<PointH> ignore, int len)
        {
            List<PointH> candidates = new List<PointH>(pts);
            foreach (Wall w in getWallList(true))
            {
                candidates.AddRange(w.YYF_GetAllPoint());
            }
            PointH best = null;
            // Starting at len means only candidates at most len away can win. Because ties use <=,
            // a later candidate wins: with len 10 and distances 12, 6, 6, the third candidate is
            // chosen.
            double bestlen = len;
            foreach (PointH c in candidates)
            {
                if (c == null || (ignore != null && ignore.Contains(c)))
                {
                    continue;
                }
                double d = CalTool.GetLineLength(c, p);
                if (d <= bestlen)
                {
                    bestlen = d;
                    best = c;
                }
            }
            // Returning a clone stops the caller from moving a wall's own point. When nothing is
            // in range, p itself is returned.
            return best == null ? p : best.Clone();
        }

        public bool New_TestPointInGround(PointF p)
        {
            List<PointH> pts = null;
            return New_TestPointInGround(p, ref pts);
        }

        /// <summary>
        /// Whether p lies on a floor; pts receives a copy of that floor's outline.
        /// </summary>
        public bool New_TestPointInGround(PointF p, ref List<PointH> pts)
        {
            PointH ph = CalTool.PointFToPointH(p);
            foreach (Ground g in getObjList("floor"))
            {
                // Floors with fewer than three points are skipped, and the first floor in list
                // order that contains the point wins.
                if (g.Points.Count > 2 && CalTool.TestPointInGraph(g.Points, ph))
                {
                    // pts is only assigned on a hit, so on false it keeps whatever the caller
                    // passed.
                    pts = g.Points.Select(x => x.Clone()).ToList();
                    return true;
                }
            }
            return false;
        }

        public bool YYF_CalIsRoomIn(PointH p, ref Room room)
        {
            foreach (Room r in GetRoomList())
            {
                // Works like the floor test but uses each room's ground points. room is left
                // unchanged when false is returned.
                if (r.getgroundpts().Count > 2 && CalTool.TestPointInGraph(r.getgroundpts(), p))
                {
                    room = r;
                    return true;
                }
            }
            return false;
        }
    }
}
