using System.Drawing;
using System.Globalization;
using System.Xml;
using CXML_XMLHelper;
using ElteRel;

namespace ScenseBase
{
    /// <summary>
    /// What a door, a window and a balcony share: a body of width (along the wall) by thickness
    /// (across) centred on Center and turned by angle (radians, cal.Angle convention: positive is
    /// clockwise on screen), the host wall, and the points where the opening cuts that wall.
    /// The body points [0]→[3] span the width; [0]→[1] span the thickness.
    /// </summary>
    public class WallOpening : DrawObject
    {
        public PointH insertPt;
        public PointH Center;
        public PointH startPt;
        public PointH endPt;
        public string objCNname = "";
        public bool visible = true;
        protected PointH[] FourPts;
        protected float width;
        protected float thickness;
        protected float angle;
        private PointH m_start1;
        private PointH m_start2;
        private PointH m_end1;
        private PointH m_end2;
        private Wall m_wall;
        // The host wall id read from a file, resolved by ActCommand("init").
        private long m_wallid;

        public WallOpening(Scene sc, string name) : base(sc, name)
        {
            this.insertPt = new PointH();
            this.Center = new PointH();
            this.CalBody();
        }

        public Wall getWall()
        {
            return this.m_wall;
        }

        public void setWall(Wall w)
        {
            this.m_wall = w;
        }

        public PointH getstart1point()
        {
            return this.m_start1;
        }

        public PointH getstart2point()
        {
            return this.m_start2;
        }

        public PointH getend1point()
        {
            return this.m_end1;
        }

        public PointH getend2point()
        {
            return this.m_end2;
        }

        /// <summary>
        /// Projects the two ends of the body onto the host wall's centre line (startPt, endPt),
        /// face 1 (start1, end1) and face 2 (start2, end2). The start triple is the end nearer
        /// the wall's start, whichever way the body faces.
        /// </summary>
        public void LineToWall()
        {
            PointH a = this.BodyPoint(-this.width / 2, 0f);
            PointH b = this.BodyPoint(this.width / 2, 0f);
            PointH ws = this.m_wall.getStartpoint();
            PointH we = this.m_wall.getEndpoint();
            PointH ca = CalTool.GetClosePt(ws, we, a, true);
            PointH cb = CalTool.GetClosePt(ws, we, b, true);
            if (CalTool.GetLineLength(ws, cb) < CalTool.GetLineLength(ws, ca))
            {
                PointH t = a;
                a = b;
                b = t;
                t = ca;
                ca = cb;
                cb = t;
            }
            this.startPt = ca;
            this.endPt = cb;
            this.m_start1 = CalTool.GetClosePt(this.m_wall.getstart1point(), this.m_wall.getend1point(), a, true);
            this.m_end1 = CalTool.GetClosePt(this.m_wall.getstart1point(), this.m_wall.getend1point(), b, true);
            this.m_start2 = CalTool.GetClosePt(this.m_wall.getstart2point(), this.m_wall.getend2point(), a, true);
            this.m_end2 = CalTool.GetClosePt(this.m_wall.getstart2point(), this.m_wall.getend2point(), b, true);
        }

        /// <summary>
        /// Absolute: the body centre takes p's coordinates (p itself is not kept) and the body is
        /// rebuilt around it.
        /// </summary>
        public override void Move(PointH p)
        {
            this.Center = new PointH(p.X, p.Y);
            this.CalBody();
        }

        public void setAngle(float a)
        {
            this.angle = a;
            this.CalBody();
        }

        /// <summary>
        /// Sets the absolute orientation a, and swings Center about c by the change of
        /// orientation.
        /// </summary>
        public override void rotate(PointH c, float a)
        {
            PointH pivot = new PointH(c.X, c.Y);
            cal.Angle(pivot, a - this.angle, this.Center);
            this.angle = a;
            this.CalBody();
        }

        protected void CalBody()
        {
            float w = this.width / 2;
            float t = this.thickness / 2;
            this.FourPts = new PointH[]
            {
                this.BodyPoint(-w, -t),
                this.BodyPoint(-w, t),
                this.BodyPoint(w, t),
                this.BodyPoint(w, -t)
            };
        }

        private PointH BodyPoint(float x, float y)
        {
            return cal.Angle(this.Center, this.angle, new PointH(this.Center.X + x, this.Center.Y + y));
        }

        public override void draw()
        {
            this.m_g = this.m_scene.getGraphics();
            this.DrawBody(this.m_g);
        }

        public override void DrawHouseImage(Graphics g)
        {
            this.DrawBody(g);
        }

        public override void New_DrawSmallMap(Graphics g, PointH c)
        {
            this.DrawBody(g);
        }

        /// <summary>
        /// A white body over the wall with a hairline outline and a line along its middle. A
        /// hidden opening still cuts the wall but draws nothing.
        /// </summary>
        private void DrawBody(Graphics g)
        {
            if (!this.visible)
            {
                return;
            }
            PointF[] pts = new PointF[] { this.FourPts[0], this.FourPts[1], this.FourPts[2], this.FourPts[3] };
            PointF m1 = new PointF((pts[0].X + pts[1].X) / 2, (pts[0].Y + pts[1].Y) / 2);
            PointF m2 = new PointF((pts[3].X + pts[2].X) / 2, (pts[3].Y + pts[2].Y) / 2);
            g.FillPolygon(Brushes.White, pts);
            using (Pen pen = new Pen(Color.Black, 0f))
            {
                g.DrawPolygon(pen, pts);
                g.DrawLine(pen, m1, m2);
            }
        }

        public override XmlNode savetoxml(XmlDocument d)
        {
            XmlElement e = d.CreateElement("object");
            base.SavetBaseXml(e);
            e.SetAttribute("kind", this.objCNname);
            e.SetAttribute("center", PointTool.getPoint(this.Center, ','));
            e.SetAttribute("insertPoint", PointTool.getPoint(this.insertPt, ','));
            e.SetAttribute("width", this.width.ToString("R", CultureInfo.InvariantCulture));
            e.SetAttribute("thickness", this.thickness.ToString("R", CultureInfo.InvariantCulture));
            e.SetAttribute("angle", this.angle.ToString("R", CultureInfo.InvariantCulture));
            e.SetAttribute("visible", this.visible ? "1" : "0");
            e.SetAttribute("wallid", this.m_wall == null ? "0" : this.m_wall.getObjectID().ToString(CultureInfo.InvariantCulture));
            return e;
        }

        public override bool loadfromxml(XmlNode n)
        {
            XmlElement e = (XmlElement)n;
            base.LoadBaseXml(e);
            this.objCNname = e.GetAttribute("kind");
            this.Center = PointTool.getPoint("center", e, ',');
            this.insertPt = PointTool.getPoint("insertPoint", e, ',');
            this.width = float.Parse(e.GetAttribute("width"), CultureInfo.InvariantCulture);
            this.thickness = float.Parse(e.GetAttribute("thickness"), CultureInfo.InvariantCulture);
            this.angle = float.Parse(e.GetAttribute("angle"), CultureInfo.InvariantCulture);
            this.visible = e.GetAttribute("visible") == "1";
            this.m_wallid = long.Parse(e.GetAttribute("wallid"), CultureInfo.InvariantCulture);
            this.CalBody();
            return true;
        }

        /// <summary>
        /// "init" re-links the host wall from the saved id and recomputes the cut points on it.
        /// </summary>
        public override void ActCommand(string s)
        {
            if (s == "init")
            {
                Wall w = this.m_scene.GetObjectByID(this.m_wallid) as Wall;
                if (w != null)
                {
                    this.setWall(w);
                    this.LineToWall();
                }
            }
        }
    }
}
