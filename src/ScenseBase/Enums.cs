/*
 * Shared enums for mouse events, wall endpoint choice, wall calculation and creation states, click
 * and hit results, mirroring, and wall and object kinds.
 */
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

    public enum HIT_STATE
    {
        /// <summary>
        /// HIT_NONE is 0, the value Hitinfo starts with.
        /// </summary>
        HIT_NONE = 0,
        HIT_POINT = 1,
        HIT_BODY = 2
    }

    /// <summary>
    /// Normal (0, the default), standalone and arc walls. The element bar shows these names.
    /// </summary>
    public enum WallType
    {
        CYNENOR_WALLTYPE_GENERAL = 0,
        CYNENOR_WALLTYPE_ALONEWALL = 1,
        Wall_Arc = 2
    }

    public enum Object_Type
    {
        /// <summary>
        /// WALL is the first member and so has the value 0. A DrawObject reports this type until
        /// settype is called.
        /// </summary>
        WALL,
        Room,
        wall_door,
        wall_window,
        wall_balcony
    }
}
