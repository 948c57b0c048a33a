// Stand-in binding over CSFML 2.5 (libcsfml-window): only the SFML.Net members the game calls.
using System.Runtime.InteropServices;
using SFML.System;

namespace SFML.Window
{
    [StructLayout(LayoutKind.Sequential)]
    public struct VideoMode
    {
        public uint Width;
        public uint Height;
        private uint _bitsPerPixel;

        public VideoMode(uint width, uint height)
        {
            Width = width;
            Height = height;
            _bitsPerPixel = 32;
        }

        public static VideoMode DesktopMode => sfVideoMode_getDesktopMode();

        [DllImport(CSFML.Window)] private static extern VideoMode sfVideoMode_getDesktopMode();
    }

    [Flags]
    public enum Styles
    {
        None = 0,
        Close = 1 << 2
    }

    public static class Keyboard
    {
        public enum Key
        {
            A = 0,
            D = 3,
            S = 18,
            W = 22,
            Num1 = 27,
            Num2 = 28,
            Escape = 36,
            Space = 57,
            Enter = 58,
            Left = 71,
            Right = 72,
            Up = 73,
            Down = 74
        }
    }

    public static class Mouse
    {
        public enum Button
        {
            Left = 0
        }

        /// <summary>
        /// Desktop coordinates, as CSFML gives them when no window is named.
        /// </summary>
        public static Vector2i GetPosition() => sfMouse_getPosition(IntPtr.Zero);

        public static void SetPosition(Vector2i position) => sfMouse_setPosition(position, IntPtr.Zero);

        [DllImport(CSFML.Window)] private static extern Vector2i sfMouse_getPosition(IntPtr relativeTo);
        [DllImport(CSFML.Window)] private static extern void sfMouse_setPosition(Vector2i position, IntPtr relativeTo);
    }

    public static class Joystick
    {
        public enum Axis
        {
            X = 0,
            Y = 1,
            PovX = 6,
            PovY = 7
        }

        /// <summary>
        /// When SFML_JOYSTICK_FILE is set, these three calls answer from that file and CSFML's
        /// joystick state is never polled; only without it do they behave as SFML.Net's Joystick
        /// does.
        /// </summary>
        public static void Update()
        {
            if (PadFile.Path != null) PadFile.Update();
            else sfJoystick_update();
        }

        public static bool IsConnected(uint joystick) =>
            PadFile.Path != null ? PadFile.IsConnected(joystick) : sfJoystick_isConnected(joystick);

        public static float GetAxisPosition(uint joystick, Axis axis) =>
            PadFile.Path != null ? PadFile.GetAxisPosition(joystick, axis) : sfJoystick_getAxisPosition(joystick, axis);

        [DllImport(CSFML.Window)] private static extern void sfJoystick_update();
        [DllImport(CSFML.Window)] private static extern bool sfJoystick_isConnected(uint joystick);
        [DllImport(CSFML.Window)] private static extern float sfJoystick_getAxisPosition(uint joystick, Axis axis);
    }

    internal enum EventType
    {
        Closed = 0,
        KeyPressed = 5,
        KeyReleased = 6,
        MouseButtonPressed = 9,
        MouseButtonReleased = 10,
        MouseMoved = 11,
        JoystickButtonPressed = 14,
        JoystickButtonReleased = 15,
        JoystickMoved = 16
    }

    /// <summary>
    /// CSFML's sfEvent union: the type, then the fields of whichever event it is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Event
    {
        public EventType Type;
        public int Field1;
        public int Field2;
        public int Field3;
        private long _rest1;
        private long _rest2;

        public Event(EventType type, int field1, int field2, int field3 = 0)
        {
            Type = type;
            Field1 = field1;
            Field2 = field2;
            Field3 = field3;
        }
    }

    /// <summary>
    /// Carries only the key code, where SFML.Net's KeyEventArgs also reports Alt, Control, Shift
    /// and System.
    /// </summary>
    public class KeyEventArgs : EventArgs
    {
        public Keyboard.Key Code;

        internal KeyEventArgs(Keyboard.Key code) => Code = code;
    }

    /// <summary>
    /// Carries only the button, where SFML.Net's MouseButtonEventArgs also gives the X and Y of the
    /// click.
    /// </summary>
    public class MouseButtonEventArgs : EventArgs
    {
        public Mouse.Button Button;

        internal MouseButtonEventArgs(Mouse.Button button) => Button = button;
    }

    public class MouseMoveEventArgs : EventArgs
    {
        public int X;
        public int Y;

        internal MouseMoveEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class JoystickButtonEventArgs : EventArgs
    {
        public uint JoystickId;
        public uint Button;

        internal JoystickButtonEventArgs(uint joystickId, uint button)
        {
            JoystickId = joystickId;
            Button = button;
        }
    }

    public class JoystickMoveEventArgs : EventArgs
    {
        public uint JoystickId;
        public Joystick.Axis Axis;
        public float Position;

        internal JoystickMoveEventArgs(uint joystickId, Joystick.Axis axis, float position)
        {
            JoystickId = joystickId;
            Axis = axis;
            Position = position;
        }
    }
}
