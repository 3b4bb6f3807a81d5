using System;
using System.Drawing;

namespace ScenseBase
{
    public static class CalToolArc
    {
        // An arc point nearer than this to the chord counts as a straight wall.
        private const double MinBulge = 1e-3;

        /// <summary>
        /// Fits the circle through start, arcPoint and end and stores it on arcPoint: centre,
        /// radius, the GDI angle of start (degrees, clockwise from +X) and the signed sweep from
        /// start to end through arcPoint. Collinear points give radius 0. arcPoint is not moved.
        /// </summary>
        public static void SetOutCricle(PointH arcPoint, PointH start, PointH end)
        {
            double bx = (double)arcPoint.X - start.X;
            double by = (double)arcPoint.Y - start.Y;
            double cx = (double)end.X - start.X;
            double cy = (double)end.Y - start.Y;
            double cross = bx * cy - by * cx;
            double chord = Math.Sqrt(cx * cx + cy * cy);
            if (chord == 0 || Math.Abs(cross) / chord < MinBulge)
            {
                arcPoint.N_Radius = 0;
                return;
            }
            double b2 = bx * bx + by * by;
            double c2 = cx * cx + cy * cy;
            double d = 2 * cross;
            double ux = (cy * b2 - by * c2) / d;
            double uy = (bx * c2 - cx * b2) / d;
            double ox = start.X + ux;
            double oy = start.Y + uy;

            double angStart = GdiAngle(start.X - ox, start.Y - oy);
            double toArc = Normalize(GdiAngle(arcPoint.X - ox, arcPoint.Y - oy) - angStart);
            double toEnd = Normalize(GdiAngle(end.X - ox, end.Y - oy) - angStart);

            arcPoint.N_RCenterPT = new PointF((float)ox, (float)oy);
            arcPoint.N_Radius = (float)Math.Sqrt(ux * ux + uy * uy);
            arcPoint.N_StartAng = (float)angStart;
            arcPoint.N_EndAng = (float)(toArc < toEnd ? toEnd : toEnd - 360);
        }

        private static double GdiAngle(double dx, double dy)
        {
            return Normalize(Math.Atan2(dy, dx) * 180 / Math.PI);
        }

        private static double Normalize(double deg)
        {
            deg %= 360;
            return deg < 0 ? deg + 360 : deg;
        }
    }
}
