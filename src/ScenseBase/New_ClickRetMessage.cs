/*
 * Carries one selected object's values between the wall code and the element bar. Strings hold the
 * names and kinds, and floats hold the size, position and rotation. It has no logic, and every
 * property starts as null or 0 until it is set.
 */
namespace ScenseBase
{
    /// <summary>
    /// The element bar's data: Wall.New_GetDetailValue fills it, WallOperate.New_UpObjValue reads
    /// it back. Properties, so the PropertyGrid shows them.
    /// </summary>
    public class New_ClickRetMessage
    {
        public string optype { get; set; }
        public string Y_OptName { get; set; }
        public string Y_N_Name { get; set; }
        public string Y_N_Pid3D { get; set; }
        public float Y_N_Kuan { get; set; }
        public float Y_N_Sheng { get; set; }
        public float Y_N_Gao { get; set; }
        public float Y_N_X { get; set; }
        public float Y_N_Y { get; set; }
        public float Y_N_Z { get; set; }
        public float Y_N_XAng { get; set; }
        public float Y_N_YAng { get; set; }
        public float Y_N_ZAng { get; set; }
        public string N_WallType { get; set; }
        public string Y_Wall_Skb_Exist1 { get; set; }
        public string Y_Wall_Skb_Exist2 { get; set; }
        public float Y_Wall_Skb_Height1 { get; set; }
        public float Y_Wall_Skb_Height2 { get; set; }
    }
}
