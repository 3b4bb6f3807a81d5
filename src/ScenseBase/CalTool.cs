using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ScenseBase
{
    /// <summary>
    /// Plane geometry on model points. Angles are radians, counter-clockwise with y pointing up,
    /// in [0, 2π); point results are new objects.
    /// </summary>
    public static class CalTool
    {
        // Distances below this are taken as exactly zero, so points on a segment test "== 0".
        private const double ZeroDistance = 1e-3;

        public static double GetLineLength(PointH a, PointH b)
        {
            double dx = (double)b.X - a.X;
            double dy = (double)b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static float GetLineAngle(PointH a, PointH b)
        {
            // a.Y - b.Y rather than -(b.Y - a.Y) keeps a horizontal line at +0.
            double ang = Math.Atan2((double)a.Y - b.Y, (double)b.X - a.X);
            if (ang < 0)
            {
                ang += 2 * Math.PI;
            }
            float f = (float)ang;
            return f >= (float)(2 * Math.PI) ? 0f : f;
        }

        public static float Get2LineAngle(PointH a1, PointH a2, PointH b1, PointH b2)
        {
            double ux = (double)a2.X - a1.X;
            double uy = (double)a2.Y - a1.Y;
            double vx = (double)b2.X - b1.X;
            double vy = (double)b2.Y - b1.Y;
            return (float)Math.Atan2(Math.Abs(ux * vy - uy * vx), ux * vx + uy * vy);
        }

        /// <summary>
        /// The crossing of the infinite lines a1a2 and b1b2. Parallel lines return false and
        /// leave cross as it was; otherwise cross gets a new point, so it may also be an input.
        /// </summary>
        public static bool Get2LineCrossPt(PointH a1, PointH a2, PointH b1, PointH b2, bool extend, ref PointH cross)
        {
            double ax = a1.X, ay = a1.Y, bx = b1.X, by = b1.Y;
            double ux = (double)a2.X - ax;
            double uy = (double)a2.Y - ay;
            double vx = (double)b2.X - bx;
            double vy = (double)b2.Y - by;
            double den = ux * vy - uy * vx;
            // Float corners of lines meant to be parallel rarely give an exact zero.
            if (Math.Abs(den) <= 1e-7 * Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy)))
            {
                return false;
            }
            double t = ((bx - ax) * vy - (by - ay) * vx) / den;
            double x = ax + t * ux;
            double y = ay + t * uy;
            if (ux == 0)
            {
                x = ax;
            }
            else if (vx == 0)
            {
                x = bx;
            }
            if (uy == 0)
            {
                y = ay;
            }
            else if (vy == 0)
            {
                y = by;
            }
            cross = new PointH((float)x, (float)y);
            return true;
        }

        public static PointH GetClosePt(PointH lineStart, PointH lineEnd, PointH p, bool extend)
        {
            float dist = 0;
            return GetClosePt(lineStart, lineEnd, p, extend, ref dist);
        }

        /// <summary>
        /// The foot of the perpendicular from p; extend false clamps it to the segment. dist is
        /// the distance from p to the foot.
        /// </summary>
        public static PointH GetClosePt(PointH lineStart, PointH lineEnd, PointH p, bool extend, ref float dist)
        {
            double ax = lineStart.X, ay = lineStart.Y;
            double dx = (double)lineEnd.X - ax;
            double dy = (double)lineEnd.Y - ay;
            double len2 = dx * dx + dy * dy;
            double fx = ax, fy = ay;
            if (len2 > 0)
            {
                double t = (((double)p.X - ax) * dx + ((double)p.Y - ay) * dy) / len2;
                if (!extend)
                {
                    t = Math.Max(0, Math.Min(1, t));
                }
                fx = dx == 0 ? ax : ax + t * dx;
                fy = dy == 0 ? ay : ay + t * dy;
            }
            double d = Math.Sqrt((p.X - fx) * (p.X - fx) + (p.Y - fy) * (p.Y - fy));
            dist = d < ZeroDistance ? 0f : (float)d;
            return new PointH((float)fx, (float)fy);
        }

        public static float GetLengthPtToLine(PointH lineStart, PointH lineEnd, PointF p)
        {
            double dx = (double)lineEnd.X - lineStart.X;
            double dy = (double)lineEnd.Y - lineStart.Y;
            double px = (double)p.X - lineStart.X;
            double py = (double)p.Y - lineStart.Y;
            double len = Math.Sqrt(dx * dx + dy * dy);
            if (len == 0)
            {
                return (float)Math.Sqrt(px * px + py * py);
            }
            return (float)(Math.Abs(dx * py - dy * px) / len);
        }

        public static PointH GetPointCenter(PointH a, PointH b)
        {
            return new PointH((float)(((double)a.X + b.X) / 2), (float)(((double)a.Y + b.Y) / 2));
        }

        /// <summary>
        /// Not a point: the offset of length len perpendicular to ab that Wall.FillWall uses.
        /// (c.X + r.X, c.Y - r.Y) is on the face-1 side, (c.X - r.X, c.Y + r.Y) on the face-2 side.
        /// </summary>
        public static PointF Cal_LineCenterPoint(PointF a, PointF b, float len)
        {
            double dx = (double)b.X - a.X;
            double dy = (double)b.Y - a.Y;
            double l = Math.Sqrt(dx * dx + dy * dy);
            if (l == 0)
            {
                return new PointF(0, 0);
            }
            return new PointF((float)(-dy * len / l), (float)(-dx * len / l));
        }

        /// <summary>
        /// The displacement of length len from a toward b; a negative len points away from b.
        /// </summary>
        public static void Get_PointMovePoint(PointH a, PointH b, float len, ref float x, ref float y)
        {
            double dx, dy;
            Move(a.X, a.Y, b.X, b.Y, len, out dx, out dy);
            x = (float)dx;
            y = (float)dy;
        }

        public static PointH Get_PointMovePoint(PointH a, PointH b, double len)
        {
            double dx, dy;
            Move(a.X, a.Y, b.X, b.Y, len, out dx, out dy);
            return new PointH((float)(a.X + dx), (float)(a.Y + dy));
        }

        public static PointF Get_PointMovePoint(PointF a, PointH b, double len)
        {
            double dx, dy;
            Move(a.X, a.Y, b.X, b.Y, len, out dx, out dy);
            return new PointF((float)(a.X + dx), (float)(a.Y + dy));
        }

        private static void Move(double ax, double ay, double bx, double by, double len, out double dx, out double dy)
        {
            double l = Math.Sqrt((bx - ax) * (bx - ax) + (by - ay) * (by - ay));
            if (l == 0)
            {
                dx = 0;
                dy = 0;
                return;
            }
            dx = (bx - ax) * len / l;
            dy = (by - ay) * len / l;
        }

        public static bool Get_PointInLine(PointH a, PointH b, PointH p)
        {
            float dist = 0;
            GetClosePt(a, b, p, false, ref dist);
            return dist == 0;
        }

        public static Region GetPointsRegion(List<PointH> pts)
        {
            if (pts.Count < 3)
            {
                Region empty = new Region();
                empty.MakeEmpty();
                return empty;
            }
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPolygon(pts.ConvertAll(p => (PointF)p).ToArray());
                return new Region(path);
            }
        }

        public static RectangleF GetPointRect(List<PointH> pts)
        {
            if (pts.Count == 0)
            {
                return RectangleF.Empty;
            }
            float minX = pts[0].X, minY = pts[0].Y, maxX = pts[0].X, maxY = pts[0].Y;
            foreach (PointH p in pts)
            {
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        public static PointH New_CalPoint_ByAngAndLenth(PointH p, float len, float ang)
        {
            return new PointH((float)(p.X + len * Math.Cos(ang)), (float)(p.Y - len * Math.Sin(ang)));
        }

        public static PointH PointFToPointH(PointF p)
        {
            return new PointH(p.X, p.Y);
        }

        public static PointH PointH_Round(PointH p, int n)
        {
            return new PointH((float)Math.Round(p.X, n), (float)Math.Round(p.Y, n));
        }

        /// <summary>
        /// True for a usable point: not null, both coordinates finite.
        /// </summary>
        public static bool TestPointH(PointH p)
        {
            return p != null && !float.IsNaN(p.X) && !float.IsNaN(p.Y)
                && !float.IsInfinity(p.X) && !float.IsInfinity(p.Y);
        }

        /// <summary>
        /// Even-odd point-in-polygon test; a repeated closing point does no harm.
        /// </summary>
        public static bool TestPointInGraph(List<PointH> pts, PointH p)
        {
            bool inside = false;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
            {
                PointH a = pts[i];
                PointH b = pts[j];
                if ((a.Y > p.Y) != (b.Y > p.Y))
                {
                    double x = a.X + ((double)p.Y - a.Y) * ((double)b.X - a.X) / ((double)b.Y - a.Y);
                    if (p.X < x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }
    }
}
