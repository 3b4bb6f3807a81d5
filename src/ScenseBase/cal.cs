using System;
using System.Collections.Generic;
using System.Drawing;

namespace ScenseBase
{
    public static class cal
    {
        /// <summary>
        /// Rotates p about center in place and returns it. The matrix works on screen
        /// coordinates, so a positive angle (radians) turns clockwise on screen.
        /// </summary>
        public static PointH Angle(PointH center, float angle, PointH p)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double dx = (double)p.X - center.X;
            double dy = (double)p.Y - center.Y;
            p.X = (float)(center.X + dx * cos - dy * sin);
            p.Y = (float)(center.Y + dx * sin + dy * cos);
            return p;
        }

        public static float CalAreal(List<PointH> pts)
        {
            double sum = 0;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
            {
                sum += (double)pts[j].X * pts[i].Y - (double)pts[i].X * pts[j].Y;
            }
            return (float)Math.Abs(sum / 2);
        }

        /// <summary>
        /// A new point: p moved by the vector start→end.
        /// </summary>
        public static PointH CalVectorPoint(PointH start, PointH end, PointH p)
        {
            return new PointH(p.X + (end.X - start.X), p.Y + (end.Y - start.Y));
        }

        /// <summary>
        /// Makes a→p horizontal or vertical, whichever is nearer, by editing p in place.
        /// </summary>
        public static PointH GetOrathPoint(PointH a, PointH p)
        {
            if (Math.Abs(p.X - a.X) >= Math.Abs(p.Y - a.Y))
            {
                p.Y = a.Y;
            }
            else
            {
                p.X = a.X;
            }
            return p;
        }

        /// <summary>
        /// Flips p in place about the vertical axis through center. A reflection, not a half
        /// turn, so Wall.mirror's swap of start/end and faces keeps face 1 on its side.
        /// </summary>
        public static void mirror(PointH center, PointH p, Mirror_Type type)
        {
            p.X = 2 * center.X - p.X;
        }

        public static void SwapPoint(PointH a, PointH b)
        {
            float x = a.X;
            float y = a.Y;
            a.X = b.X;
            a.Y = b.Y;
            b.X = x;
            b.Y = y;
        }
    }
}
