/// <summary>
/// Every action InputManager binds to a key, mouse button or pad input; P1 and P2 each have a left
/// and a right lane with four directions.
/// </summary>
public enum Command
{
    LUpP1,
    LLeftP1,
    LDownP1,
    LRightP1,
    RUpP1,
    RDownP1,
    RLeftP1,
    RRightP1,
    LUpP2,
    LLeftP2,
    LDownP2,
    LRightP2,
    RUpP2,
    RDownP2,
    RLeftP2,
    RRightP2,
    Start,
    MouseLeftClick,
    Space,
    Enter,
    VolumeDown,
    VolumeUp
}
