using System.Drawing;

namespace ScenseBase
{
    /// <summary>
    /// A wall read from an old-format file (WallOperate's "ReadOldFile").
    /// </summary>
    public class OldWallDT
    {
        public PointF StartPT;
        public PointF EndtPT;
        public float WallWidth;
        public float WallHeight;
        public string ClassName;
    }
}
