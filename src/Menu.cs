/*
 * Main menu with buttons for one player, two players, the start screen and exit. Choosing a player
 * count stores it in GameSettings, sets up controller input and opens the song list. The
 * two-player button is enabled or disabled each frame depending on whether the first controller is
 * connected.
 */
using SFML.Graphics;
using SFML.System;

public class Menu : GameState
{
    private Sprite _bgSprite;
    private Button _btnTwoPlayer;
    /// <summary>
    /// The window is kept so the exit button can close it, which ends the main loop.
    /// </summary>
    private RenderWindow _window;

    private AssetManager _assetManager = AssetManager.Instance;
    private InputManager _inputManager = InputManager.Instance;
    private StateManager _stateManager = StateManager.Instance;

    private List<Button> _buttons = new List<Button>();

    public Menu(RenderWindow window, Vector2f scale)
    {
        Scale = scale;
        _window = window;

        _bgSprite = new Sprite(_assetManager.GetTexture("BG_Menu_1920x1080.png"));
        _bgSprite.Scale = Scale;
        _bgSprite.Position = new Vector2f(
            (_window.Size.X - _bgSprite.GetGlobalBounds().Width) / 2,
            (_window.Size.Y - _bgSprite.GetGlobalBounds().Height) / 2);

        AddButtons();
    }

    public override void Initialize()
    {
        return;
    }

    public override void Update(float deltaTime)
    {
        // Checked every frame rather than once, so connecting or disconnecting controller one
        // changes the button while the menu is open.
        _btnTwoPlayer.IsDisabled = !_inputManager.ControllerOneConnected;
        _buttons.ForEach(x => x.Update(deltaTime));
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_bgSprite);
        _buttons.ForEach(x => x.Draw(window));
    }

    private void AddButtons()
    {
        // The buttons share the background's centre x and step down by 10% of its height, from 30%
        // to 60%.
        Button onePlayer = new Button("ONE PLAYER", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.3f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        onePlayer.OnClick += () => { OnStart(false); };

        // Kept in a field as well as in the list so Update can reach it.
        _btnTwoPlayer = new Button("TWO PLAYER", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.4f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        _btnTwoPlayer.OnClick += () => { OnStart(true); };

        Button info = new Button("INFO", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.5f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        info.OnClick += () => _stateManager.Info();

        Button exit = new Button("EXIT", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.6f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        exit.OnClick += () => _window.Close();

        _buttons.Add(onePlayer);
        _buttons.Add(_btnTwoPlayer);
        _buttons.Add(info);
        _buttons.Add(exit);

    }

    /// <summary>
    /// TwoPlayers is set first. Game.Initialize later reads it to decide whether to add a second
    /// BeatBar, and Finished.UpdateScore reads it to decide whether to compare scores.
    /// </summary>
    private void OnStart(bool twoPlayers = false)
    {
        GameSettings.TwoPlayers = twoPlayers;
        _inputManager.InitPlayerControllerInput();
        _stateManager.SongMenu();
    }
}
