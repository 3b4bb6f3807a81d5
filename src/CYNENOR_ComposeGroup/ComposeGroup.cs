using ScenseBase;

namespace CYNENOR_ComposeGroup
{
    /// <summary>
    /// A group of objects attached to the wall N_wallid; it follows that wall by its position.
    /// </summary>
    public class ComposeGroup : DrawObject
    {
        public long N_wallid;
        public PointH Position;

        public ComposeGroup(Scene sc, string name) : base(sc, name)
        {
            base.ClassName = "composegroup";
            this.Position = new PointH();
        }

        public void ReSetPosition(float dx, float dy)
        {
            this.Position.X = this.Position.X + dx;
            this.Position.Y = this.Position.Y + dy;
        }

        public override DrawObject instance(Scene s, string n)
        {
            return new ComposeGroup(s, n);
        }
    }
}
