/*
 * Floor polygon of a room. Assigning Points, directly or through New_ReSetAllPoint, runs
 * New_CalCenter, which sets the label position and the area. Drawing works on a copy of the
 * points: arc points are fitted there and the closed path is filled. The area text is then written
 * at the label position in screen pixels.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using ElteRel;

namespace ScenseBase
{
    /// <summary>
    /// The floor of a room: its outline, the label position and the area in m², kept current
    /// whenever the outline changes.
    /// </summary>
    public class Ground : DrawObject
    {
        /// <summary>
        /// Move changes these points in place. A list assigned through Points is the caller's own
        /// list, so the caller's edits also reach the floor.
        /// </summary>
        private List<PointH> m_points = new List<PointH>();
        public PointH TextPos = new PointH();
        public Room faterRoom = null;
        public bool isRoomGround = false;
        public bool N_AutoCalFloorheight = true;
        public float N_Floorheight = 0;
        public float areal = 0;

        public Ground(Scene sc, string name)
            : base(sc, name)
        {
            ClassName = "floor";
        }

        /// <summary>
        /// The list is kept by reference; setting it moves the label to the new centre.
        /// </summary>
        public List<PointH> Points
        {
            get
            {
                return m_points;
            }
            set
            {
                m_points = value;
                New_CalCenter();
            }
        }

        public void New_ReSetAllPoint(List<PointH> pts)
        {
            // Each point is cloned, so later changes to pts do not move the floor.
            Points = pts.Select(p => p.Clone()).ToList();
        }

        public void New_CalCenter()
        {
            // With no points the area becomes 0 and TextPos keeps its old position.
            if (m_points.Count == 0)
            {
                areal = 0;
                return;
            }
            // The label sits at the average of the vertices, not at the area centroid. For the
            // square (0,0), (4000,0), (4000,4000), (0,4000) it lands at (2000,2000). The value
            // from cal.CalAreal is divided by 1,000,000 to give m².
            TextPos = new PointH(m_points.Average(p => p.X), m_points.Average(p => p.Y));
            areal = cal.CalAreal(m_points) / 1000000.0f;
        }

        public override void Move(PointH center, PointH p)
        {
            // Every point and the label move by the same offset p − center. A translation leaves
            // the area as it was, so areal is not recalculated.
            float dx = p.X - center.X;
            float dy = p.Y - center.Y;
            foreach (PointH pt in m_points)
            {
                pt.X += dx;
                pt.Y += dy;
            }
            TextPos = new PointH(TextPos.X + dx, TextPos.Y + dy);
        }

        public override DrawObject instance(Scene s, string n)
        {
            return new Ground(s, n);
        }

        public override DrawObject clone()
        {
            Ground g = new Ground(m_scene, m_name);
            CopyBase(g);
            g.m_points = m_points.Select(p => p.Clone()).ToList();
            g.TextPos = TextPos.Clone();
            g.isRoomGround = isRoomGround;
            // The points and label are deep-copied, but faterRoom is the same Room reference in
            // both floors.
            g.faterRoom = faterRoom;
            g.N_AutoCalFloorheight = N_AutoCalFloorheight;
            g.N_Floorheight = N_Floorheight;
            g.areal = areal;
            return g;
        }

        public override void draw()
        {
            DrawHouseImage(m_scene.getGraphics());
        }

        public override void New_DrawSmallMap(Graphics g, PointH c)
        {
            // Fewer than three points draw nothing.
            if (m_points.Count < 3)
            {
                return;
            }
            // Arc fitting writes the centre, radius and angles onto the points, so it runs on
            // copies and the stored outline stays unchanged.
            List<PointH> pts = m_points.Select(p => p.Clone()).ToList();
            Helper_DrawGraph.N_SetPointsIsArc(pts);
            using (GraphicsPath path = Helper_DrawGraph.N_GetClosePath(pts))
            using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 244, 214)))
            {
                g.FillPath(b, path);
            }
        }

        /// <summary>
        /// Fills the outline and writes the area in m² at the label position, in screen pixels.
        /// </summary>
        public override void DrawHouseImage(Graphics g)
        {
            if (g == null || m_points.Count < 3)
            {
                return;
            }
            // c is not read by New_DrawSmallMap, so null is passed.
            New_DrawSmallMap(g, null);
            PointF[] pos = new PointF[] { TextPos };
            // The world transform maps the label position to pixels. The getter hands back a
            // matrix, and TransformPoints fills pos in place.
            g.Transform.TransformPoints(pos);
            GraphicsState state = g.Save();
            // With the transform reset, the 9-point font keeps its size at any zoom. Restore then
            // brings back the original transform.
            g.ResetTransform();
            using (Font f = new Font(FontFamily.GenericSansSerif, 9))
            {
                string s = areal.ToString("0.00") + "m²";
                SizeF size = g.MeasureString(s, f);
                g.DrawString(s, f, Brushes.Black, pos[0].X - size.Width / 2, pos[0].Y - size.Height / 2);
            }
            g.Restore(state);
        }
    }
}
