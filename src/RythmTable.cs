/// <summary>
/// Beat times for a song's two lanes at one difficulty, with the shortest gap and highscore.
/// </summary>
public class RythmTable
{
    public float[] LeftLane { get; set; } = Array.Empty<float>();

    public float[] RightLane { get; set; } = Array.Empty<float>();

    public Difficulty Difficulty { get; set; }

    public float BeatDiff { get; set; }

    public int Highscore { get; set; }
}
