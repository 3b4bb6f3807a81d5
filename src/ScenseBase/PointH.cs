using System.Drawing;

namespace ScenseBase
{
    public enum PointHType
    {
        POINT_NORMAL = 0,
        POINT_ARC
    }

    /// <summary>
    /// A mutable model point. Equality is exact on X and Y only; walls hold copies of their
    /// corners, so joints and rooms are found by value.
    /// </summary>
    public class PointH
    {
        public float X;
        public float Y;
        public PointHType N_PointType = PointHType.POINT_NORMAL;

        // Filled by CalToolArc.SetOutCricle for arc points; the angles are GDI degrees and
        // N_EndAng is the sweep.
        public PointF N_RCenterPT;
        public float N_Radius;
        public float N_StartAng;
        public float N_EndAng;

        public PointH()
        {
        }

        public PointH(float x, float y)
        {
            X = x;
            Y = y;
        }

        public PointH(float x, float y, PointHType type)
        {
            X = x;
            Y = y;
            N_PointType = type;
        }

        public PointH Clone()
        {
            PointH p = new PointH(X, Y, N_PointType);
            p.N_RCenterPT = N_RCenterPT;
            p.N_Radius = N_Radius;
            p.N_StartAng = N_StartAng;
            p.N_EndAng = N_EndAng;
            return p;
        }

        public static implicit operator PointF(PointH p)
        {
            return new PointF(p.X, p.Y);
        }

        public override bool Equals(object obj)
        {
            PointH p = obj as PointH;
            return !ReferenceEquals(p, null) && X == p.X && Y == p.Y;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397);
        }

        public static bool operator ==(PointH a, PointH b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(PointH a, PointH b)
        {
            return !(a == b);
        }
    }
}
