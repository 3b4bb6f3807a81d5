/*
 * A named wall look: fill colour, line colour, line width and m_Wallwith.
 */
using System.Drawing;

namespace ScenseBase
{
    public class WallStyle
    {
        public string m_name;
        public Color m_wallcolor;
        public Color m_linecolor;
        public float m_linewidth;
        public float m_Wallwith;
    }
}
