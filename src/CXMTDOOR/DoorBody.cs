using System.Drawing;

namespace CXMTDOOR
{
    /// <summary>
    /// The door symbol; BodyRect is its unscaled size, which DOOR.scale scales from.
    /// </summary>
    public class DoorBody
    {
        public RectangleF BodyRect = new RectangleF(0f, 0f, 900f, 240f);
    }
}
