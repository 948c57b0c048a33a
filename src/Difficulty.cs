/// <summary>
/// One rhythm table of a song, ordered easiest first; the name is the button label and the key in
/// highScore.txt.
/// </summary>
public enum Difficulty
{
    EASY,
    EASY_JAZZY,
    HARD,
    HARD_JAZZY,
    EACH_BEAT
}
