/*
 * Base class of the plan's objects. It holds the owning scene, an id drawn from that scene when
 * one is given, a name, a class name, a type, and selection and lock flags. Subclasses override
 * the virtual hooks for hit testing, drawing, moving, rotating, mirroring and XML. Cloning goes
 * through the virtual instance, which makes the right subtype, and then CopyBase, which copies the
 * shared fields. savetoxml and loadfromxml write and read the same base attributes.
 */
using System;
using System.Drawing;
using System.Xml;

namespace ScenseBase
{
    /// <summary>
    /// The base of every object of a plan: id, name, class name, type, selection and lock state,
    /// and the virtual members the scene drives. A clone remembers the object it was made from,
    /// so the house can find it with FindCloneByFater.
    /// </summary>
    public class DrawObject
    {
        protected Scene m_scene;
        protected Graphics m_g;
        protected string m_name;
        public string ClassName = "";
        public string N_Cx2dName = "";
        internal bool m_selected = false;
        internal bool m_lock = false;
        internal DrawObject m_fater = null;
        /// <summary>
        /// Set from the scene's getNewID in the constructor when a scene is given; otherwise it
        /// stays 0 until setObjID or LoadBaseXml sets it.
        /// </summary>
        private long m_id;
        private Object_Type m_type;

        public DrawObject(Scene sc, string name)
        {
            m_scene = sc;
            m_name = name;
            if (sc != null)
            {
                m_id = sc.getNewID();
            }
        }

        public Object_Type gettype()
        {
            return m_type;
        }

        public void settype(Object_Type t)
        {
            m_type = t;
        }

        public long getObjectID()
        {
            return m_id;
        }

        public void setObjID(long id)
        {
            m_id = id;
        }

        public bool isSelected()
        {
            return m_selected;
        }

        public void unSelected()
        {
            m_selected = false;
        }

        public void SetLock(bool b)
        {
            m_lock = b;
        }

        /// <summary>
        /// The clone keeps its own id and takes this object's name, class name, type and lock, and
        /// records this object as the one it was made from.
        /// </summary>
        public void CopyBase(DrawObject d)
        {
            // N_Cx2dName is copied as well. m_selected is not copied, so a clone starts
            // unselected.
            d.m_name = m_name;
            d.ClassName = ClassName;
            d.m_type = m_type;
            d.m_lock = m_lock;
            d.N_Cx2dName = N_Cx2dName;
            d.m_fater = this;
        }

        public void LoadBaseXml(XmlElement e)
        {
            // GetAttribute returns an empty string for a missing attribute, so long.Parse throws
            // if "id" is absent or not a number.
            m_id = long.Parse(e.GetAttribute("id"));
            m_name = e.GetAttribute("name");
            ClassName = e.GetAttribute("ClassName");
            // Any value other than "1", including a missing attribute, loads as unlocked.
            m_lock = e.GetAttribute("lock") == "1";
            if (m_scene != null)
            {
                // Only the id is handed to the scene here; name, class name and lock stay on the
                // object.
                m_scene.UseID(m_id);
            }
        }

        public void SavetBaseXml(XmlElement e)
        {
            // Only id, name, ClassName and lock are written. Type and N_Cx2dName do not round-trip
            // through these two methods.
            e.SetAttribute("id", m_id.ToString());
            e.SetAttribute("name", m_name);
            e.SetAttribute("ClassName", ClassName);
            e.SetAttribute("lock", m_lock ? "1" : "0");
        }

        public virtual Hitinfo isHit(PointH p, float w = 10, bool bAddSelect = true)
        {
            // The base result has HIT_NONE and no object, so a subclass that does not override
            // this is never hit.
            return new Hitinfo();
        }

        public virtual void onProperty()
        {
        }

        public virtual bool onhitrect(RectangleF r)
        {
            return false;
        }

        public virtual void draw()
        {
        }

        public virtual DrawObject clone()
        {
            // Because instance is virtual, a subclass that overrides only instance still gets a
            // clone of its own type, but only with the base fields. Extra fields need an override
            // such as Ground.clone.
            DrawObject d = instance(m_scene, m_name);
            CopyBase(d);
            return d;
        }

        public virtual void Move(PointH p)
        {
        }

        public virtual void Move(PointH center, PointH p)
        {
        }

        public virtual XmlNode savetoxml(XmlDocument d)
        {
            XmlElement e = d.CreateElement("object");
            SavetBaseXml(e);
            return e;
        }

        public virtual bool loadfromxml(XmlNode n)
        {
            // The cast throws InvalidCastException if n is not an XmlElement.
            LoadBaseXml((XmlElement)n);
            return true;
        }

        public virtual void rotate(PointH center, float angle)
        {
        }

        public virtual void mirror(PointH center, Mirror_Type m = Mirror_Type.POINT)
        {
        }

        public virtual DrawObject instance(Scene s, string n)
        {
            return new DrawObject(s, n);
        }

        public virtual RectangleF getRect()
        {
            return RectangleF.Empty;
        }

        public virtual float getNearverticalPoint(PointH i, ref PointH n)
        {
            // float.MaxValue is the largest float, so in a distance comparison this object never
            // wins, and n is left unchanged.
            return float.MaxValue;
        }

        public virtual void New_DrawSmallMap(Graphics g, PointH c)
        {
        }

        public virtual void DrawHouseImage(Graphics g)
        {
        }

        public virtual void Delete()
        {
        }

        public virtual void ChangeStyle(HouseStyle h)
        {
        }

        public virtual void ActCommand(string s)
        {
        }
    }
}
