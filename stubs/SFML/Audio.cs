// Stand-in binding over CSFML 2.5 (libcsfml-audio): only the SFML.Net members the game calls.
using System.Runtime.InteropServices;
using SFML.System;

namespace SFML.Audio
{
    /// <summary>
    /// Only Playing is declared, so Stopped (0) and Paused (1), which SFML.Net's SoundStatus names,
    /// come back from Status as unnamed values.
    /// </summary>
    public enum SoundStatus
    {
        Playing = 2
    }

    public class Music
    {
        private readonly IntPtr _ptr;

        /// <summary>
        /// A file that fails to load throws IOException through CSFML.Loaded, where SFML.Net's
        /// Music throws its LoadingFailedException.
        /// </summary>
        public Music(string filename) => _ptr = CSFML.Loaded(sfMusic_createFromFile(filename), filename);

        public SoundStatus Status => sfMusic_getStatus(_ptr);

        public float Volume
        {
            get => sfMusic_getVolume(_ptr);
            set => sfMusic_setVolume(_ptr, value);
        }

        public Time Duration => sfMusic_getDuration(_ptr);

        public Time PlayingOffset => sfMusic_getPlayingOffset(_ptr);

        public void Play() => sfMusic_play(_ptr);

        public void Pause() => sfMusic_pause(_ptr);

        public void Stop() => sfMusic_stop(_ptr);

        [DllImport(CSFML.Audio)] private static extern IntPtr sfMusic_createFromFile(string filename);
        [DllImport(CSFML.Audio)] private static extern SoundStatus sfMusic_getStatus(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern float sfMusic_getVolume(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern void sfMusic_setVolume(IntPtr music, float volume);
        [DllImport(CSFML.Audio)] private static extern Time sfMusic_getDuration(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern Time sfMusic_getPlayingOffset(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern void sfMusic_play(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern void sfMusic_pause(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern void sfMusic_stop(IntPtr music);
    }

    public class SoundBuffer
    {
        internal readonly IntPtr Ptr;

        public SoundBuffer(string filename) => Ptr = CSFML.Loaded(sfSoundBuffer_createFromFile(filename), filename);

        [DllImport(CSFML.Audio)] private static extern IntPtr sfSoundBuffer_createFromFile(string filename);
    }

    public class Sound
    {
        private readonly IntPtr _ptr = sfSound_create();

        public Sound(SoundBuffer buffer) => sfSound_setBuffer(_ptr, buffer.Ptr);

        [DllImport(CSFML.Audio)] private static extern IntPtr sfSound_create();
        [DllImport(CSFML.Audio)] private static extern void sfSound_setBuffer(IntPtr sound, IntPtr buffer);
    }
}
