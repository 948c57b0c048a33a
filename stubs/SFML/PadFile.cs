// Device stand-in: these machines have no gamepad. When the environment variable
// SFML_JOYSTICK_FILE names a text file, that file is the pads instead of CSFML, one event a line:
//   connect ID
//   press ID BUTTON            BUTTON the raw index, e.g. 0 for A, 7 for Start
//   release ID BUTTON
//   move ID AXIS POSITION      AXIS one of X, Y, PovX, PovY; POSITION from -100 to 100
using System.Globalization;
using System.Text;

namespace SFML.Window
{
    internal static class PadFile
    {
        public static readonly string? Path = Environment.GetEnvironmentVariable("SFML_JOYSTICK_FILE");

        /// <summary>
        /// Events read and not yet raised; RenderWindow.DispatchEvents raises them.
        /// </summary>
        public static readonly Queue<Event> Events = new Queue<Event>();

        private static readonly HashSet<uint> _connected = new HashSet<uint>();
        private static readonly Dictionary<(uint, Joystick.Axis), float> _axes = new Dictionary<(uint, Joystick.Axis), float>();
        private static long _read;

        public static bool IsConnected(uint joystick) => _connected.Contains(joystick);

        public static float GetAxisPosition(uint joystick, Joystick.Axis axis) => _axes.GetValueOrDefault((joystick, axis));

        /// <summary>
        /// Reads the whole lines added since the last read.
        /// </summary>
        public static void Update()
        {
            if (!File.Exists(Path)) return;
            using var stream = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            stream.Position = _read;
            byte[] bytes = new byte[stream.Length - _read];
            stream.ReadExactly(bytes);
            int end = Array.LastIndexOf(bytes, (byte)'\n') + 1;
            _read += end;

            foreach (string line in Encoding.UTF8.GetString(bytes, 0, end).Split('\n'))
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2) continue;
                int id = int.Parse(words[1]);
                switch (words[0])
                {
                    case "connect":
                        _connected.Add((uint)id);
                        break;
                    case "press":
                        Events.Enqueue(new Event(EventType.JoystickButtonPressed, id, int.Parse(words[2])));
                        break;
                    case "release":
                        Events.Enqueue(new Event(EventType.JoystickButtonReleased, id, int.Parse(words[2])));
                        break;
                    case "move":
                        Joystick.Axis axis = Enum.Parse<Joystick.Axis>(words[2]);
                        float position = float.Parse(words[3], CultureInfo.InvariantCulture);
                        _axes[((uint)id, axis)] = position;
                        Events.Enqueue(new Event(EventType.JoystickMoved, id, (int)axis, BitConverter.SingleToInt32Bits(position)));
                        break;
                }
            }
        }
    }
}
