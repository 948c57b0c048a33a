/*
 * Pause screen shown during a paused run. Continue, or the Start command, resumes through
 * StateManager.ContinueGame, and Restart begins the song again through StartGame. The last two
 * buttons leave for the song list or the main menu. Initialize has nothing to reset, so the same
 * buttons persist between pauses.
 */
using SFML.Audio;
using SFML.Graphics;
using SFML.System;

public class Pause : GameState
{
    private Sprite _bgSprite;

    private AssetManager _assetManager = AssetManager.Instance;
    private InputManager _inputManager = InputManager.Instance;
    private StateManager _stateManager = StateManager.Instance;

    private List<Button> _buttons = new List<Button>();

    public Pause(RenderWindow window, Vector2f scale)
    {
        Scale = scale;

        _bgSprite = new Sprite(_assetManager.GetTexture("BG_Menu_1920x1080.png"));
        _bgSprite.Scale = Scale;
        _bgSprite.Position = new Vector2f(
            (window.Size.X - _bgSprite.GetGlobalBounds().Width) / 2,
            (window.Size.Y - _bgSprite.GetGlobalBounds().Height) / 2);

        AddButtons();
    }

    public override void Initialize()
    {
        return;
    }

    public override void Update(float deltaTime)
    {
        _buttons.ForEach(x => x.Update(deltaTime));
        // Start pauses the game in Game.Update and resumes it here, so the same command toggles
        // the pause. The buttons update first, so a click and a Start press in the same frame can
        // both fire.
        if (_inputManager.GetCommandDown(Command.Start))
        {
            OnContinue();
        }
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_bgSprite);
        _buttons.ForEach(x => x.Draw(window));
    }

    private void AddButtons()
    {
        // The four buttons share the background's centre x and step down by 10% of its height,
        // from 30% to 60%. Each is 250 by 80 before scaling.
        Button continueGame = new Button("CONTINUE", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.3f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        continueGame.OnClick += OnContinue;

        Button restart = new Button("RESTART", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.4f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        restart.OnClick += OnRestartGame;

        Button songMenu = new Button("SONG MENU", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.5f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        songMenu.OnClick += () => _stateManager.SongMenu();

        Button menu = new Button("MENU", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.6f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        menu.OnClick += () => _stateManager.Menu();

        _buttons.Add(continueGame);
        _buttons.Add(restart);
        _buttons.Add(songMenu);
        _buttons.Add(menu);
    }

    private void OnContinue()
    {
        _stateManager.ContinueGame();
    }

    /// <summary>
    /// Uses the same StartGame call as the song list and the finish screen.
    /// </summary>
    private void OnRestartGame()
    {
        _stateManager.StartGame();
    }
}
