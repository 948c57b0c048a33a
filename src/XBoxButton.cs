/// <summary>
/// The raw button indices an Xbox pad reports through SFML.
/// </summary>
public enum XBoxButton
{
    A = 0,
    B = 1,
    X = 2,
    Y = 3,
    Start = 7
}
