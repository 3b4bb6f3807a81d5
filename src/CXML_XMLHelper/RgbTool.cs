using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace CXML_XMLHelper
{
    /// <summary>
    /// Colours as "R,G,B" attribute text, with ",A" added only when the colour is not opaque.
    /// </summary>
    public static class RgbTool
    {
        /// <summary>
        /// Reads "R,G,B" or "R,G,B,A", and three parts give alpha 255. Any other count throws
        /// FormatException. int.Parse throws on a part that is not a number, and Color.FromArgb
        /// throws on a part outside 0–255.
        /// </summary>
        public static Color getColor(string attrName, XmlElement e)
        {
            string[] parts = e.GetAttribute(attrName).Split(',');
            if (parts.Length != 3 && parts.Length != 4)
            {
                throw new FormatException("\"" + attrName + "\" is not a colour: " + e.GetAttribute(attrName));
            }
            int r = int.Parse(parts[0], CultureInfo.InvariantCulture);
            int g = int.Parse(parts[1], CultureInfo.InvariantCulture);
            int b = int.Parse(parts[2], CultureInfo.InvariantCulture);
            int a = parts.Length == 4 ? int.Parse(parts[3], CultureInfo.InvariantCulture) : 255;
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// An opaque colour gives "10,20,30" and any other gives "10,20,30,128", so
        /// getColor(string, XmlElement) reads it back unchanged.
        /// </summary>
        public static string getColor(Color c)
        {
            string s = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", c.R, c.G, c.B);
            return c.A == 255 ? s : s + "," + c.A.ToString(CultureInfo.InvariantCulture);
        }
    }
}
