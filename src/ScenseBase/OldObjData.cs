using System.Collections.Generic;

namespace ScenseBase
{
    /// <summary>
    /// Walls read from a file of the old format, for the command "ReadOldFile".
    /// </summary>
    public class OldObjData
    {
        public List<OldWallDT> Walls = new List<OldWallDT>();
    }
}
