/// <summary>
/// A pad's SFML joystick id: One is pad 0 and Two is pad 1, while None matches no pad.
/// </summary>
public enum ControllerId
{
    None = -1,
    One,
    Two
}
