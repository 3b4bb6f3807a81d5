namespace ScenseBase
{
    /// <summary>
    /// One hit of a hit test; further hits at the same place are chained through m_next.
    /// </summary>
    public class Hitinfo
    {
        public DrawObject m_hitobject = null;
        public HIT_STATE m_hitstate = HIT_STATE.HIT_NONE;
        public PointH m_hitpoint = null;
        public Hitinfo m_next = null;
        public House m_hithouse = null;

        public Hitinfo clong()
        {
            return (Hitinfo)MemberwiseClone();
        }
    }
}
