/*
 * Owns one HouseStyle, created with the object, and answers wall-style lookups by name by passing
 * them on to it.
 */
namespace ScenseBase
{
    public class systeminfo
    {
        private HouseStyle m_curHousestyle = new HouseStyle();

        public HouseStyle getCurHousestyle()
        {
            return m_curHousestyle;
        }

        public WallStyle getWallStyle(string name)
        {
            return m_curHousestyle.getWallStyle(name);
        }
    }
}
