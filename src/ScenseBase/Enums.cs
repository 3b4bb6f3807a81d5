namespace ScenseBase
{
    public enum MOUSE_TYPE
    {
        MOUSE_LEFT_DOWN,
        MOUSE_LEFT_UP,
        MOUSE_RIGHT_DOWN,
        MOUSE_RIGHT_UP
    }

    public enum POINT_TYPE
    {
        POINT_NO,
        POINT_START,
        POINT_END
    }

    public enum CALWALL_STATE
    {
        CAL_NO,
        CAL_START,
        CAL_END,
        CAL_ALL
    }

    public enum DOORWINDOW_STATE
    {
        NONE,
        DOOR,
        WINDOW,
        ALL
    }

    public enum WALL_CREATE_STATE
    {
        WALL_CREATE_FINISH,
        WALL_CREATE_FIRST,
        WALL_CREATE_NEXT,
        WALL_CREATE_MOVE,
        Wall_Create_Room,
        Wall_Create_AloneWall_First,
        Wall_Create_AloneWall_Next,
        Wall_Move_Point,
        Wall_Move_WallBody
    }

    public enum WALL_Click_STATE
    {
        SelectFirst,
        SelectNone,
        SelectPoint,
        SelectBody
    }

    public enum WALL_DRAW_TYPE
    {
        WALL_CENTER = 0,
        WALL_INSIDE = 1
    }

    /// <summary>
    /// POINT is a flip about the vertical axis through the centre (see cal.mirror).
    /// </summary>
    public enum Mirror_Type
    {
        POINT
    }

    /// <summary>
    /// The given files name the same three results differently (Wall.isHit reports HIT_LINE and
    /// HIT_PLANE, its callers test HIT_POINT/HIT_BODY and HIT_STATE_POINT/HIT_STATE_BODY).
    /// </summary>
    public enum HIT_STATE
    {
        HIT_NONE = 0,
        HIT_POINT = 1,
        HIT_LINE = 1,
        HIT_STATE_POINT = 1,
        HIT_BODY = 2,
        HIT_PLANE = 2,
        HIT_STATE_BODY = 2
    }

    /// <summary>
    /// Three kinds under each file's own spelling: normal (0, the default), standalone and arc.
    /// PT_WT_LINE is the normal wall and PT_WT_CENTER the standalone one.
    /// </summary>
    public enum WallType
    {
        WallType_PT = 0,
        Wall_Normal = 0,
        CYNENOR_WALLTYPE_GENERAL = 0,
        PT_WT_LINE = 0,
        WallType_CU = 1,
        Wall_AloneWall = 1,
        CYNENOR_WALLTYPE_ALONEWALL = 1,
        PT_WT_CENTER = 1,
        WallType_Arc = 2,
        Wall_Arc = 2,
        ARCWall = 2,
        Arc = 2,
        PT_WT_Arc = 2
    }

    /// <summary>
    /// Aliases: WALL = OBJ_WALL = Wall, and DOOR = wall_door, so loading and joint recalculation
    /// see the same doors.
    /// </summary>
    public enum Object_Type
    {
        WALL,
        OBJ_WALL = WALL,
        Wall = WALL,
        Room,
        DOOR,
        wall_door = DOOR,
        wall_window,
        wall_balcony
    }
}
