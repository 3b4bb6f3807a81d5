using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ScenseBase
{
    public static class Helper_DrawGraph
    {
        /// <summary>
        /// The closed band, width wide, along the arc stored on arc by CalToolArc.SetOutCricle.
        /// An arc without a radius gives an empty path.
        /// </summary>
        public static GraphicsPath N_PathIsArc(PointH arc, float width)
        {
            GraphicsPath path = new GraphicsPath();
            if (arc.N_Radius <= 0)
            {
                return path;
            }
            float outer = arc.N_Radius + width / 2;
            float inner = arc.N_Radius - width / 2;
            PointF c = arc.N_RCenterPT;
            path.AddArc(c.X - outer, c.Y - outer, 2 * outer, 2 * outer, arc.N_StartAng, arc.N_EndAng);
            path.AddArc(c.X - inner, c.Y - inner, 2 * inner, 2 * inner, arc.N_StartAng + arc.N_EndAng, -arc.N_EndAng);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Fits each arc-flagged point's circle through its neighbours in the closed list.
        /// </summary>
        public static void N_SetPointsIsArc(List<PointH> pts)
        {
            int n = pts.Count;
            for (int i = 0; i < n; i++)
            {
                if (pts[i].N_PointType == PointHType.POINT_ARC)
                {
                    CalToolArc.SetOutCricle(pts[i], pts[(i + n - 1) % n], pts[(i + 1) % n]);
                }
            }
        }

        /// <summary>
        /// A closed figure through the points: straight between normal points, and for an arc
        /// point the arc from the previous point through it to the next one.
        /// </summary>
        public static GraphicsPath N_GetClosePath(List<PointH> pts)
        {
            GraphicsPath path = new GraphicsPath();
            int n = pts.Count;
            for (int i = 0; i < n; i++)
            {
                PointH cur = pts[i];
                PointH next = pts[(i + 1) % n];
                if (cur.N_PointType == PointHType.POINT_ARC)
                {
                    // Segments of one figure are joined, so an arc without a radius becomes the
                    // straight line prev→next.
                    if (cur.N_Radius > 0)
                    {
                        float r = cur.N_Radius;
                        path.AddArc(cur.N_RCenterPT.X - r, cur.N_RCenterPT.Y - r, 2 * r, 2 * r, cur.N_StartAng, cur.N_EndAng);
                    }
                }
                else if (next.N_PointType != PointHType.POINT_ARC)
                {
                    path.AddLine(cur, next);
                }
            }
            path.CloseFigure();
            return path;
        }
    }
}
