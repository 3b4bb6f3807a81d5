/*
 * Checks that the XML attribute helpers write and read points and colours the same way under any
 * thread culture. InGerman runs each test under de-DE, whose decimal separator is a comma. That
 * comma is also the character the point helper puts between X and Y, so a culture-dependent number
 * format would break the round trip.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Xml;
using CXML_XMLHelper;
using ScenseBase;
using Xunit;

namespace ElteRel.Tests
{
    public class XmlHelperTests
    {
        private static void InGerman(Action test)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                test();
            }
            finally
            {
                // The culture is restored in finally so that a failing assert does not leave de-DE
                // on the thread for later tests.
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        private static XmlElement NewElement()
        {
            return new XmlDocument().CreateElement("wall");
        }

        [Fact]
        public void PointTool_RoundTripsUnderCommaCulture()
        {
            InGerman(() =>
            {
                XmlElement e = NewElement();
                PointH p = new PointH(1234.5f, -0.1f);
                e.SetAttribute("startPoint", PointTool.getPoint(p, ','));
                // Numbers are written with a dot, so the comma stays unambiguous as the separator.
                Assert.Equal("1234.5,-0.1", e.GetAttribute("startPoint"));
                Assert.Equal(p, PointTool.getPoint("startPoint", e, ','));
                // A missing attribute must throw rather than return a point.
                Assert.ThrowsAny<Exception>(() => PointTool.getPoint("endPoint", e, ','));
            });
        }

        [Fact]
        public void RgbTool_RoundTripsOpaqueAndTranslucent()
        {
            InGerman(() =>
            {
                XmlElement e = NewElement();
                foreach (Color c in new[] { Color.FromArgb(102, 102, 102), Color.FromArgb(40, 10, 20, 30) })
                {
                    e.SetAttribute("fillcolor", RgbTool.getColor(c));
                    // ToArgb compares the packed colour value alone, and the second colour's alpha
                    // of 40 must survive the round trip too.
                    Assert.Equal(c.ToArgb(), RgbTool.getColor("fillcolor", e).ToArgb());
                }
            });
        }
    }
}
