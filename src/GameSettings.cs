/*
 * Global selected song and two-player flag, plus playback controls that apply one shared volume.
 */
using SFML.Audio;

public static class GameSettings
{
    private static float _volume = 50f;

    public static bool TwoPlayers { get; set; }

    public static Song? Song { get; set; }

    public static void PlaySong()
    {
        if (Song?.Music == null)
        {
            return;
        }

        if (Song.Music.Status != SoundStatus.Playing)
        {
            Song.Music.Play();
            // The volume is applied only when playback starts from a stopped or paused state.
            Song.Music.Volume = _volume;
        }
    }

    public static void StopSong()
    {
        Song?.Music?.Stop();
    }

    public static void PauseSong()
    {
        Song?.Music?.Pause();
    }

    public static void ChangeVolume(float value)
    {
        // A change that would leave the range 0 to 100 is dropped whole rather than clamped; at
        // 95, adding 10 is ignored.
        if (_volume + value < 0 || _volume + value > 100)
        {
            return;
        }

        _volume += value;

        if (Song?.Music?.Volume == null)
        {
            return;
        }
        Song.Music.Volume = _volume;
    }
}
