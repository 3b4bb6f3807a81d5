using ScenseBase;

namespace CXMTDOOR
{
    public class DoorOperate : BaseOperate
    {
        public DoorOperate() : base(null, "DoorOperate")
        {
        }

        /// <summary>
        /// A door of the given kind, not yet on a wall nor in the scene: its body is the unscaled
        /// symbol, facing angle 0.
        /// </summary>
        public DOOR NewDoor(string name)
        {
            DOOR door = new DOOR(m_scene, name);
            door.objCNname = name;
            door.Doorwidth = door.Door.BodyRect.Width;
            door.DoorThickness = door.Door.BodyRect.Height;
            return door;
        }
    }
}
