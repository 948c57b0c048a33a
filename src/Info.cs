/*
 * Start screen that draws a full background and switches to the main menu as soon as any command
 * goes down. Initialize has nothing to reset.
 */
using SFML.Graphics;
using SFML.System;

public class Info : GameState
{
    private Sprite _bgSprite;

    private AssetManager _assetManager = AssetManager.Instance;
    private InputManager _inputManager = InputManager.Instance;
    private StateManager _stateManager = StateManager.Instance;

    public Info(RenderWindow window, Vector2f scale)
    {
        Scale = scale;

        _bgSprite = new Sprite(_assetManager.GetTexture("StartScreen_1920x1080.png"));
        _bgSprite.Scale = Scale;
        _bgSprite.Position = new Vector2f(
            (window.Size.X - _bgSprite.GetGlobalBounds().Width) / 2,
            (window.Size.Y - _bgSprite.GetGlobalBounds().Height) / 2);
    }

    public override void Initialize()
    {
        return;
    }

    public override void Update(float deltaTime)
    {
        // Every value of the Command enum is checked each frame, so any mapped input counts. If
        // several commands go down in one frame, the menu switch is requested once per command.
        foreach (Command command in Enum.GetValues(typeof(Command)))
        {
            if (_inputManager.GetCommandDown(command))
            {
                Start();
            }
        }
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_bgSprite);
    }

    private void Start()
    {
        _stateManager.Menu();
    }
}
