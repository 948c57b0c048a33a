// Stand-in binding over CSFML 2.5 (libcsfml-graphics): only the SFML.Net members the game calls.
using System.Runtime.InteropServices;
using System.Text;
using SFML.System;
using SFML.Window;

namespace SFML.Graphics
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            A = 255;
        }

        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color White = new Color(255, 255, 255);
        public static readonly Color Red = new Color(255, 0, 0);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IntRect
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;

        public IntRect(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FloatRect
    {
        public float Left;
        public float Top;
        public float Width;
        public float Height;

        public bool Contains(float x, float y) => sfFloatRect_contains(this, x, y);

        public bool Intersects(FloatRect rect) => sfFloatRect_intersects(this, rect, IntPtr.Zero);

        [DllImport(CSFML.Graphics)] private static extern bool sfFloatRect_contains(in FloatRect rect, float x, float y);
        [DllImport(CSFML.Graphics)] private static extern bool sfFloatRect_intersects(in FloatRect rect1, in FloatRect rect2, IntPtr intersection);
    }

    public enum PrimitiveType
    {
        Lines = 1
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vertex
    {
        private Vector2f _position;
        private Color _color;
        private Vector2f _texCoords;

        public Vertex(Vector2f position, Color color)
        {
            _position = position;
            _color = color;
            _texCoords = default;
        }
    }

    /// <summary>
    /// Keeps position, scale and origin; a drawable hands each change on to its CSFML object, so
    /// CSFML draws and measures it with them.
    /// </summary>
    public class Transformable
    {
        private Vector2f _position;
        private Vector2f _scale = new Vector2f(1, 1);
        private Vector2f _origin;

        public Vector2f Position
        {
            get => _position;
            set { _position = value; Apply(); }
        }

        public Vector2f Scale
        {
            get => _scale;
            set { _scale = value; Apply(); }
        }

        public Vector2f Origin
        {
            get => _origin;
            set { _origin = value; Apply(); }
        }

        /// <summary>
        /// Empty here, so a plain Transformable only stores the three values, while SFML.Net's
        /// Transformable also builds a Transform matrix from them.
        /// </summary>
        private protected virtual void Apply() { }
    }

    public class Texture
    {
        internal readonly IntPtr Ptr;

        /// <summary>
        /// A texture that fails to load throws IOException, where SFML.Net throws
        /// LoadingFailedException.
        /// </summary>
        public Texture(string filename) => Ptr = CSFML.Loaded(sfTexture_createFromFile(filename, IntPtr.Zero), filename);

        public Vector2u Size => sfTexture_getSize(Ptr);

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfTexture_createFromFile(string filename, IntPtr area);
        [DllImport(CSFML.Graphics)] private static extern Vector2u sfTexture_getSize(IntPtr texture);
    }

    public class Font
    {
        internal readonly IntPtr Ptr;

        /// <summary>
        /// As with Texture, a failed load throws IOException rather than SFML.Net's
        /// LoadingFailedException.
        /// </summary>
        public Font(string filename) => Ptr = CSFML.Loaded(sfFont_createFromFile(filename), filename);

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfFont_createFromFile(string filename);
    }

    public class Sprite : Transformable
    {
        internal readonly IntPtr Ptr = sfSprite_create();

        public Sprite() { }

        public Sprite(Texture texture) => sfSprite_setTexture(Ptr, texture.Ptr, true);

        public Sprite(Texture texture, IntRect rectangle) : this(texture) => TextureRect = rectangle;

        public IntRect TextureRect
        {
            get => sfSprite_getTextureRect(Ptr);
            set => sfSprite_setTextureRect(Ptr, value);
        }

        public FloatRect GetGlobalBounds() => sfSprite_getGlobalBounds(Ptr);

        private protected override void Apply()
        {
            sfSprite_setPosition(Ptr, Position);
            sfSprite_setScale(Ptr, Scale);
            sfSprite_setOrigin(Ptr, Origin);
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfSprite_create();
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, bool resetRect);
        [DllImport(CSFML.Graphics)] private static extern IntRect sfSprite_getTextureRect(IntPtr sprite);
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setTextureRect(IntPtr sprite, IntRect rectangle);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfSprite_getGlobalBounds(IntPtr sprite);
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setPosition(IntPtr sprite, Vector2f position);
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setScale(IntPtr sprite, Vector2f scale);
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setOrigin(IntPtr sprite, Vector2f origin);
    }

    public class Text : Transformable
    {
        internal readonly IntPtr Ptr = sfText_create();
        private string _displayedString = "";

        public Text() { }

        public Text(string str, Font font, uint characterSize = 30)
        {
            sfText_setFont(Ptr, font.Ptr);
            CharacterSize = characterSize;
            DisplayedString = str;
        }

        public string DisplayedString
        {
            get => _displayedString;
            set
            {
                _displayedString = value;
                // CSFML takes the string as null-terminated UTF-32.
                sfText_setUnicodeString(Ptr, Encoding.UTF32.GetBytes(value + "\0"));
            }
        }

        public Color FillColor
        {
            set => sfText_setFillColor(Ptr, value);
        }

        public uint CharacterSize
        {
            set => sfText_setCharacterSize(Ptr, value);
        }

        public FloatRect GetLocalBounds() => sfText_getLocalBounds(Ptr);

        public FloatRect GetGlobalBounds() => sfText_getGlobalBounds(Ptr);

        private protected override void Apply()
        {
            sfText_setPosition(Ptr, Position);
            sfText_setScale(Ptr, Scale);
            sfText_setOrigin(Ptr, Origin);
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfText_create();
        [DllImport(CSFML.Graphics)] private static extern void sfText_setFont(IntPtr text, IntPtr font);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setUnicodeString(IntPtr text, byte[] str);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setFillColor(IntPtr text, Color color);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setCharacterSize(IntPtr text, uint size);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfText_getLocalBounds(IntPtr text);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfText_getGlobalBounds(IntPtr text);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setPosition(IntPtr text, Vector2f position);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setScale(IntPtr text, Vector2f scale);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setOrigin(IntPtr text, Vector2f origin);
    }

    public class RectangleShape : Transformable
    {
        internal readonly IntPtr Ptr = sfRectangleShape_create();

        public RectangleShape() { }

        public RectangleShape(Vector2f size) => Size = size;

        public Vector2f Size
        {
            get => sfRectangleShape_getSize(Ptr);
            set => sfRectangleShape_setSize(Ptr, value);
        }

        public Color FillColor
        {
            set => sfRectangleShape_setFillColor(Ptr, value);
        }

        public FloatRect GetGlobalBounds() => sfRectangleShape_getGlobalBounds(Ptr);

        private protected override void Apply()
        {
            sfRectangleShape_setPosition(Ptr, Position);
            sfRectangleShape_setScale(Ptr, Scale);
            sfRectangleShape_setOrigin(Ptr, Origin);
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfRectangleShape_create();
        [DllImport(CSFML.Graphics)] private static extern Vector2f sfRectangleShape_getSize(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern void sfRectangleShape_setSize(IntPtr shape, Vector2f size);
        [DllImport(CSFML.Graphics)] private static extern void sfRectangleShape_setFillColor(IntPtr shape, Color color);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfRectangleShape_getGlobalBounds(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern void sfRectangleShape_setPosition(IntPtr shape, Vector2f position);
        [DllImport(CSFML.Graphics)] private static extern void sfRectangleShape_setScale(IntPtr shape, Vector2f scale);
        [DllImport(CSFML.Graphics)] private static extern void sfRectangleShape_setOrigin(IntPtr shape, Vector2f origin);
    }

    public class CircleShape : Transformable
    {
        internal readonly IntPtr Ptr = sfCircleShape_create();

        public float Radius
        {
            set => sfCircleShape_setRadius(Ptr, value);
        }

        public Color FillColor
        {
            set => sfCircleShape_setFillColor(Ptr, value);
        }

        private protected override void Apply()
        {
            sfCircleShape_setPosition(Ptr, Position);
            sfCircleShape_setScale(Ptr, Scale);
            sfCircleShape_setOrigin(Ptr, Origin);
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfCircleShape_create();
        [DllImport(CSFML.Graphics)] private static extern void sfCircleShape_setRadius(IntPtr shape, float radius);
        [DllImport(CSFML.Graphics)] private static extern void sfCircleShape_setFillColor(IntPtr shape, Color color);
        [DllImport(CSFML.Graphics)] private static extern void sfCircleShape_setPosition(IntPtr shape, Vector2f position);
        [DllImport(CSFML.Graphics)] private static extern void sfCircleShape_setScale(IntPtr shape, Vector2f scale);
        [DllImport(CSFML.Graphics)] private static extern void sfCircleShape_setOrigin(IntPtr shape, Vector2f origin);
    }

    public class RenderWindow
    {
        private readonly IntPtr _ptr;

        public event EventHandler? Closed;
        public event EventHandler<KeyEventArgs>? KeyPressed;
        public event EventHandler<KeyEventArgs>? KeyReleased;
        public event EventHandler<MouseButtonEventArgs>? MouseButtonPressed;
        public event EventHandler<MouseButtonEventArgs>? MouseButtonReleased;
        public event EventHandler<MouseMoveEventArgs>? MouseMoved;
        public event EventHandler<JoystickButtonEventArgs>? JoystickButtonPressed;
        public event EventHandler<JoystickButtonEventArgs>? JoystickButtonReleased;
        public event EventHandler<JoystickMoveEventArgs>? JoystickMoved;

        public RenderWindow(VideoMode mode, string title, Styles style)
        {
            _ptr = sfRenderWindow_create(mode, title, style, IntPtr.Zero);
        }

        public Vector2u Size => sfRenderWindow_getSize(_ptr);

        public bool IsOpen => sfRenderWindow_isOpen(_ptr);

        public void SetFramerateLimit(uint limit) => sfRenderWindow_setFramerateLimit(_ptr, limit);

        public void SetMouseCursorVisible(bool visible) => sfRenderWindow_setMouseCursorVisible(_ptr, visible);

        public void Close() => sfRenderWindow_close(_ptr);

        public void Clear(Color color) => sfRenderWindow_clear(_ptr, color);

        public void Display() => sfRenderWindow_display(_ptr);

        public void Draw(Sprite sprite) => sfRenderWindow_drawSprite(_ptr, sprite.Ptr, IntPtr.Zero);

        public void Draw(Text text) => sfRenderWindow_drawText(_ptr, text.Ptr, IntPtr.Zero);

        public void Draw(RectangleShape shape) => sfRenderWindow_drawRectangleShape(_ptr, shape.Ptr, IntPtr.Zero);

        public void Draw(CircleShape shape) => sfRenderWindow_drawCircleShape(_ptr, shape.Ptr, IntPtr.Zero);

        public void Draw(Vertex[] vertices, PrimitiveType type) =>
            sfRenderWindow_drawPrimitives(_ptr, vertices, (nuint)vertices.Length, type, IntPtr.Zero);

        /// <summary>
        /// Raises the event of each pending window event, with this window as the sender.
        /// </summary>
        public void DispatchEvents()
        {
            while (sfRenderWindow_pollEvent(_ptr, out Event e))
            {
                Raise(e);
            }
            // The pad file's events, when it stands in for the pads, come after CSFML's own.
            while (PadFile.Events.TryDequeue(out Event e))
            {
                Raise(e);
            }
        }

        private void Raise(Event e)
        {
            // Event types without a case here, such as Resized, TextEntered or MouseWheelScrolled,
            // are dropped silently, where SFML.Net's RenderWindow raises an event for each of
            // them.
            switch (e.Type)
            {
                case EventType.Closed:
                    Closed?.Invoke(this, EventArgs.Empty);
                    break;
                case EventType.KeyPressed:
                    KeyPressed?.Invoke(this, new KeyEventArgs((Keyboard.Key)e.Field1));
                    break;
                case EventType.KeyReleased:
                    KeyReleased?.Invoke(this, new KeyEventArgs((Keyboard.Key)e.Field1));
                    break;
                case EventType.MouseButtonPressed:
                    MouseButtonPressed?.Invoke(this, new MouseButtonEventArgs((Mouse.Button)e.Field1));
                    break;
                case EventType.MouseButtonReleased:
                    MouseButtonReleased?.Invoke(this, new MouseButtonEventArgs((Mouse.Button)e.Field1));
                    break;
                case EventType.MouseMoved:
                    MouseMoved?.Invoke(this, new MouseMoveEventArgs(e.Field1, e.Field2));
                    break;
                case EventType.JoystickButtonPressed:
                    JoystickButtonPressed?.Invoke(this, new JoystickButtonEventArgs((uint)e.Field1, (uint)e.Field2));
                    break;
                case EventType.JoystickButtonReleased:
                    JoystickButtonReleased?.Invoke(this, new JoystickButtonEventArgs((uint)e.Field1, (uint)e.Field2));
                    break;
                case EventType.JoystickMoved:
                    JoystickMoved?.Invoke(this, new JoystickMoveEventArgs((uint)e.Field1, (Joystick.Axis)e.Field2, BitConverter.Int32BitsToSingle(e.Field3)));
                    break;
            }
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfRenderWindow_create(VideoMode mode, string title, Styles style, IntPtr settings);
        [DllImport(CSFML.Graphics)] private static extern Vector2u sfRenderWindow_getSize(IntPtr window);
        [DllImport(CSFML.Graphics)] private static extern bool sfRenderWindow_isOpen(IntPtr window);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_setFramerateLimit(IntPtr window, uint limit);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_setMouseCursorVisible(IntPtr window, bool visible);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_close(IntPtr window);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_clear(IntPtr window, Color color);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_display(IntPtr window);
        [DllImport(CSFML.Graphics)] private static extern bool sfRenderWindow_pollEvent(IntPtr window, out Event e);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawSprite(IntPtr window, IntPtr sprite, IntPtr states);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawText(IntPtr window, IntPtr text, IntPtr states);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawRectangleShape(IntPtr window, IntPtr shape, IntPtr states);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawCircleShape(IntPtr window, IntPtr shape, IntPtr states);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawPrimitives(IntPtr window, Vertex[] vertices, nuint count, PrimitiveType type, IntPtr states);
    }
}
