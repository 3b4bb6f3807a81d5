namespace ScenseBase
{
    /// <summary>
    /// The room template for "createroom": its shape (矩形房间 or L形房间) and sizes in mm.
    /// </summary>
    public class CreateRoomInfo
    {
        public string RoomTP = "矩形房间";
        public float LenA = 0;
        public float LenB = 0;
        public float LenC = 0;
        public float LenD = 0;
    }
}
