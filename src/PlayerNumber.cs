/// <summary>
/// Player one is 0, the value an input binding holds when it never sets its player.
/// </summary>
public enum PlayerNumber
{
    One,
    Two
}
