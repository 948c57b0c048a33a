// Stand-in binding over CSFML 2.5 (libcsfml-system): only the SFML.Net members the game calls.
using System.Runtime.InteropServices;

namespace SFML.System
{
    /// <summary>
    /// Not an SFML.Net type: it holds the native library names, and its Loaded check turns a failed
    /// load into IOException, where SFML.Net throws LoadingFailedException.
    /// </summary>
    internal static class CSFML
    {
        public const string System = "csfml-system";
        public const string Window = "csfml-window";
        public const string Graphics = "csfml-graphics";
        public const string Audio = "csfml-audio";

        /// <summary>
        /// CSFML answers a file it cannot load with a null object.
        /// </summary>
        public static IntPtr Loaded(IntPtr ptr, string file) =>
            ptr != IntPtr.Zero ? ptr : throw new IOException($"Failed to load \"{file}\".");
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2f
    {
        public float X;
        public float Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2f operator /(Vector2f v, float x) => new Vector2f(v.X / x, v.Y / x);

        public static explicit operator Vector2f(Vector2i v) => new Vector2f(v.X, v.Y);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2i
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2u
    {
        public uint X;
        public uint Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Time
    {
#pragma warning disable CS0169 // filled in by CSFML
        private long _microseconds;
#pragma warning restore CS0169

        public float AsSeconds() => sfTime_asSeconds(this);

        [DllImport(CSFML.System)] private static extern float sfTime_asSeconds(Time time);
    }

    public class Clock
    {
        private readonly IntPtr _ptr = sfClock_create();

        public Time Restart() => sfClock_restart(_ptr);

        [DllImport(CSFML.System)] private static extern IntPtr sfClock_create();
        [DllImport(CSFML.System)] private static extern Time sfClock_restart(IntPtr clock);
    }
}
