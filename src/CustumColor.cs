/*
 * Named colours shared by the drawing code; the three-channel constructor leaves each fully
 * opaque.
 */
using SFML.Graphics;

public static class CustumColor
{
    public static readonly Color FLOOR_RED = new Color(84, 17, 16);
    public static readonly Color CURTON_RED = new Color(151, 25, 20);
    public static readonly Color STAGE_BROWN = new Color(56, 19, 19);
    public static readonly Color CURTON_YELLOW = new Color(255, 221, 0);
}
