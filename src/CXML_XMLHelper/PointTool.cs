using System;
using System.Globalization;
using System.Xml;
using ScenseBase;

namespace CXML_XMLHelper
{
    /// <summary>
    /// Points as "x<sep>y" attribute text, always in the invariant culture so that a ','
    /// separator never meets a ',' decimal mark.
    /// </summary>
    public static class PointTool
    {
        /// <summary>
        /// Throws when the attribute is missing or is not two numbers.
        /// </summary>
        public static PointH getPoint(string attrName, XmlElement e, char sep)
        {
            string[] parts = e.GetAttribute(attrName).Split(sep);
            if (parts.Length != 2)
            {
                throw new FormatException("\"" + attrName + "\" is not a point: " + e.GetAttribute(attrName));
            }
            return new PointH(float.Parse(parts[0], CultureInfo.InvariantCulture),
                              float.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        public static string getPoint(PointH p, char sep)
        {
            return p.X.ToString("R", CultureInfo.InvariantCulture) + sep + p.Y.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
