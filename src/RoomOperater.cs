using ScenseBase;

namespace ElteRel
{
    public class RoomOperater : BaseOperate
    {
        /// <summary>
        /// It overrides nothing, so every event and command it receives is ignored.
        /// </summary>
        public RoomOperater(Scene sc) : base(sc, "RoomOperater")
        {
        }
    }
}
