namespace ScenseBase
{
    /// <summary>
    /// Makes the floors of rooms.
    /// </summary>
    public class GroundOperate : BaseOperate
    {
        public GroundOperate(Scene sc)
            : base(sc, "GroundOperate")
        {
        }

        public override DrawObject instanceobject()
        {
            return new Ground(m_scene, "地面");
        }
    }
}
