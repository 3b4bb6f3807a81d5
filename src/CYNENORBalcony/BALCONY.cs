using ScenseBase;

namespace CYNENORBalcony
{
    public class BALCONY : WallOpening
    {
        public BALCONY(Scene sc, string name) : base(sc, name)
        {
            // "balcony" must match the entry in MainForm.PlanClasses and the prototype key in
            // OpenPlan.
            base.ClassName = "balcony";
            base.settype(Object_Type.wall_balcony);
        }

        public PointH[] BalconyFourPts
        {
            get { return this.FourPts; }
        }

        public float BalconyAngle
        {
            get { return this.angle; }
            set { this.setAngle(value); }
        }

        public override DrawObject instance(Scene s, string n)
        {
            return new BALCONY(s, n);
        }
    }
}
