using ScenseBase;

namespace CYNENORWindow
{
    public class WINDOW : WallOpening
    {
        public WINDOW(Scene sc, string name) : base(sc, name)
        {
            // "window" must match the entry in MainForm.PlanClasses and the prototype key in
            // OpenPlan.
            base.ClassName = "window";
            base.settype(Object_Type.wall_window);
        }

        public PointH[] WindowFourPts
        {
            get { return this.FourPts; }
        }

        public float WindowAngle
        {
            get { return this.angle; }
            set { this.setAngle(value); }
        }

        public override DrawObject instance(Scene s, string n)
        {
            return new WINDOW(s, n);
        }
    }
}
