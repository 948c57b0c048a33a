/// <summary>
/// Rating of a note; the value of a hit is what BeatBar multiplies by the combo.
/// </summary>
public enum HitType
{
    None = -1,
    Missed,
    Bad,
    Good,
    Perfect
}
