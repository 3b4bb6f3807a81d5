namespace ScenseBase
{
    /// <summary>
    /// The default tool ("move"): a left click on a wall hands the click to "WallOperate",
    /// which selects or grabs the wall; a click on empty space clears the selection.
    /// </summary>
    public class Operator : BaseOperate
    {
        public Operator(Scene sc)
            : base(sc, "Operator")
        {
        }

        public override void mousedown(MOUSE_TYPE t, int x, int y)
        {
            if (t != MOUSE_TYPE.MOUSE_LEFT_DOWN)
            {
                return;
            }
            Hitinfo hit = m_scene.isHit(new PointH(x, y), 50, true);
            if (hit != null && hit.m_hitobject.ClassName == "wall")
            {
                m_scene.setcuroperate("WallOperate");
                m_scene.getOperateror("WallOperate").mousedown(t, x, y);
                return;
            }
            m_scene.cancelSelect();
            m_scene.draw();
        }
    }
}
