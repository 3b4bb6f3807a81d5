using ScenseBase;

namespace CXMTDOOR
{
    public class DOOR : WallOpening
    {
        public DoorBody Door;

        /// <summary>
        /// "door" is the class name that House files this object under and that MainForm.OpenPlan
        /// looks up.
        /// </summary>
        public DOOR(Scene sc, string name) : base(sc, name)
        {
            base.ClassName = "door";
            base.settype(Object_Type.wall_door);
            this.Door = new DoorBody();
        }

        public PointH[] DoorFourPts
        {
            get { return this.FourPts; }
        }

        public float DoorAngle
        {
            get { return this.angle; }
            set { this.setAngle(value); }
        }

        public float Doorwidth
        {
            get { return this.width; }
            set
            {
                // Both setters change the field first and then call CalBody, so the body is
                // rebuilt from the new size.
                this.width = value;
                this.CalBody();
            }
        }

        public float DoorThickness
        {
            get { return this.thickness; }
            set
            {
                this.thickness = value;
                this.CalBody();
            }
        }

        /// <summary>
        /// Scales the body from Door.BodyRect: afterwards it is BodyRect.Width·sx by
        /// BodyRect.Height·sy.
        /// </summary>
        public void scale(float sx, float sy)
        {
            // Sizes come from Door.BodyRect, not from the current width and thickness. With
            // BodyRect 900 by 120, scale(2, 1) gives width 1800 and thickness 120.
            this.width = this.Door.BodyRect.Width * sx;
            this.thickness = this.Door.BodyRect.Height * sy;
            this.CalBody();
        }

        /// <summary>
        /// MainForm.OpenPlan calls this to get an empty door, which loadfromxml then fills.
        /// </summary>
        public override DrawObject instance(Scene s, string n)
        {
            return new DOOR(s, n);
        }
    }
}
