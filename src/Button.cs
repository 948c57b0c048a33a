/*
 * A clickable rectangle with centred text that tints on hover and runs OnClick when the left mouse
 * command goes down over it. The constructor builds the shape and then the text, and Update polls
 * the shared InputManager each frame. A disabled button is filled grey and ignores input.
 */
using SFML.Graphics;
using SFML.System;

public class Button : GameObject
{
    public string TextString { get; }

    public Action? OnClick;

    public Color BackgroundColor { get; private set; }

    public Color HoverColor { get; private set; }

    public Color TextColor { get; private set; }

    private Color DisabledColor { get; set; }

    public Vector2f Size { get; private set; }

    public Font Font { get; }

    public uint FontSize { get; }

    public bool IsDisabled { get; set; }

    public Text Text { get; private set; } = new Text();

    private RectangleShape ButtonRect { get; set; } = new RectangleShape();

    private InputManager _inputManager = InputManager.Instance;

    public Button(string textString, Vector2f position, Vector2f size, Color textColor, Color backgroundColor, uint fontSize, Font font, Vector2f scale, Color? hoverColor = null)
    {
        TextString = textString;
        Position = position;
        Size = size;
        TextColor = textColor;
        Font = font;
        FontSize = fontSize;
        BackgroundColor = backgroundColor;
        Scale = scale;

        // With no hover colour given, each RGB channel is scaled to 60% and alpha is kept; for
        // example, a red channel of 200 becomes 120.
        HoverColor = hoverColor ?? new Color()
        {
            R = (byte)(BackgroundColor.R * 0.6f),
            G = (byte)(BackgroundColor.G * 0.6f),
            B = (byte)(BackgroundColor.B * 0.6f),
            A = BackgroundColor.A
        };

        DisabledColor = new Color()
        {
            R = 150,
            G = 150,
            B = 150,
            A = 255
        };

        // The background must be built first, since the text takes its position from the new
        // rectangle.
        CreateBackground();
        CreateText();
    }

    public override void Update(float deltaTime)
    {
        // The grey fill lasts only while disabled; after re-enabling, the next Update restores the
        // hover or background colour.
        if (IsDisabled)
        {
            ButtonRect.FillColor = DisabledColor;
            return;
        }

        Vector2f position = _inputManager.MousePosition;
        OnMouseMoved(position);

        if (_inputManager.GetCommandDown(Command.MouseLeftClick))
        {
            OnMouseButtonPressed(position);
        }
    }

    private void OnMouseMoved(Vector2f position)
    {
        // The test uses the scaled global bounds, so the hover area grows with Scale.
        ButtonRect.FillColor = ButtonRect.GetGlobalBounds().Contains(position.X, position.Y) ? HoverColor : BackgroundColor;
    }

    private void OnMouseButtonPressed(Vector2f position)
    {
        // A click counts only on the frame the command goes down and only inside the scaled
        // rectangle.
        bool isMouseOver = ButtonRect.GetGlobalBounds().Contains(position.X, position.Y);
        if (isMouseOver)
        {
            OnClick?.Invoke();
        }
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(ButtonRect);
        window.Draw(Text);
    }

    private void CreateBackground()
    {
        ButtonRect = new RectangleShape(Size);
        ButtonRect.FillColor = BackgroundColor;
        ButtonRect.Position = Position;
        // Centring the origin makes Position the button's centre rather than its corner.
        ButtonRect.Origin = ButtonRect.Size / 2f;
        ButtonRect.Scale = Scale;
    }

    private void CreateText()
    {
        Text = new Text(TextString, Font);
        Text.FillColor = TextColor;
        Text.CharacterSize = FontSize;
        // The width is measured before Scale is set, so it is the unscaled width; the vertical
        // origin is half the font size.
        Text.Origin = new Vector2f(Text.GetGlobalBounds().Width / 2f, FontSize / 2f);
        Text.Position = ButtonRect.Position;
        Text.Scale = Scale;
    }
}
