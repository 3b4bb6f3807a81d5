using System.Drawing;

namespace ScenseBase
{
    /// <summary>
    /// The wall colours: black outlines and grey fill, blue when selected, lighter over a
    /// background image.
    /// </summary>
    public class DrawColors
    {
        public Pen GetWall_Border_Color(bool selected, bool backimg)
        {
            if (selected)
            {
                return new Pen(Color.FromArgb(0, 153, 255), 0);
            }
            return new Pen(Color.Black, 0);
        }

        public SolidBrush GetWall_Fill_Color(bool selected, bool backimg)
        {
            if (selected)
            {
                return new SolidBrush(Color.FromArgb(0, 153, 255));
            }
            if (backimg)
            {
                return new SolidBrush(Color.FromArgb(150, 102, 102, 102));
            }
            return new SolidBrush(Color.FromArgb(102, 102, 102));
        }
    }
}
