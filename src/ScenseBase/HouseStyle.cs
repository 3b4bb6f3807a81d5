using System.Drawing;

namespace ScenseBase
{
    /// <summary>
    /// The wall styles of a house: outer "外墙" 240 thick and inner "内墙" 120 thick. The outer
    /// one must stay the thicker, or WallOperate.CheckDW gives no positive DW.
    /// </summary>
    public class HouseStyle
    {
        private WallStyle m_outwall = new WallStyle
        {
            m_name = "外墙",
            m_Wallwith = 240,
            m_linewidth = 1,
            m_linecolor = Color.Black,
            m_wallcolor = Color.FromArgb(102, 102, 102)
        };

        private WallStyle m_inwall = new WallStyle
        {
            m_name = "内墙",
            m_Wallwith = 120,
            m_linewidth = 1,
            m_linecolor = Color.Black,
            m_wallcolor = Color.FromArgb(102, 102, 102)
        };

        /// <summary>
        /// Never null: a name other than "内墙" gives the outer style.
        /// </summary>
        public WallStyle getWallStyle(string name)
        {
            return name == m_inwall.m_name ? m_inwall : m_outwall;
        }
    }
}
