/// <summary>
/// Helpers for loading rhythm tables.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Smallest gap between consecutive beats of one lane. A lane with fewer than two beats has no
    /// gap and gives float.MaxValue, so it never wins against the other lane's gap.
    /// </summary>
    public static float GetMinBeatDiff(List<float> beats)
    {
        float minDiff = float.MaxValue;
        for (int i = 1; i < beats.Count; i++)
        {
            minDiff = Math.Min(minDiff, beats[i] - beats[i - 1]);
        }
        return minDiff;
    }
}
