/*
 * Creates the window, loads assets, registers one instance of every screen with StateManager, and
 * runs the frame loop. Run calls Initialize once. Then, each frame, it restarts the clock to get
 * the frame time, dispatches window events, updates the volume, the active state and input, and
 * draws, until the window closes.
 */
using SFML.Graphics;
using SFML.System;
using SFML.Window;

/// <summary>
/// Clas to handle game initialization and running game 
/// </summary>
public class Main
{
    private const string TITLE = "Swingin' Beats";
    private const int BG_WIDTH = 1920;
    private const int BG_HEIGTH = 1080;

    private RenderWindow _window;
    private AssetManager _assetManager;
    private InputManager _inputManager;
    private StateManager _stateManager;

    private float _scale;
    private uint _fps = 144;

    /// <summary>
    /// Full screen uses the desktop resolution with no border. Otherwise the window has the given
    /// size and only a close button.
    /// </summary>
    public Main(bool fullScreen, uint windowWidth, uint windowHeight)
    {
        if (fullScreen)
        {
            VideoMode mode = new VideoMode(VideoMode.DesktopMode.Width, VideoMode.DesktopMode.Height);
            _window = new RenderWindow(mode, TITLE, Styles.None);
        }
        else
        {
            VideoMode mode = new VideoMode(windowWidth, windowHeight);
            _window = new RenderWindow(mode, TITLE, Styles.Close);
        }

        _window.Closed += OnWindowClose;
        _window.SetFramerateLimit(_fps);

        // A single uniform factor fits the 1920x1080 artwork inside the window without stretching.
        // For a 1280x1024 window it is min(0.667, 0.948) = 0.667, so backgrounds draw at 1280x720
        // and are centred with 152 pixels above and below.
        _scale = Math.Min((float)_window.Size.X / BG_WIDTH, (float)_window.Size.Y / BG_HEIGTH);

        this._assetManager = AssetManager.Instance;
        this._inputManager = InputManager.Instance;
        this._stateManager = StateManager.Instance;
    }

    public void Run()
    {
        Initialize();
        Clock clock = new Clock();

        while (_window.IsOpen)
        {
            float deltaTime = clock.Restart().AsSeconds();
            HandleEvents();
            Update(deltaTime);
            Draw();
        }
    }

    public void Close()
    {
        _window.Close();
    }

    private void Initialize()
    {
        string assetDir = "./Assets/";

        // Assets must be loaded before the states are built, because each state constructor looks
        // up its textures and fonts, and SongMenu's constructor reads the song list.
        _assetManager.LoadSongs(Path.Combine(assetDir, "Music"));
        LoadTextures(Path.Combine(assetDir, "Textures"));
        LoadFonts(Path.Combine(assetDir, "Fonts"));

        _inputManager.Initialize(_window);

        Vector2f scale = new Vector2f(_scale, _scale);

        // One instance per screen lives for the whole run, so anything a state sets up in its
        // constructor persists between visits.
        _stateManager.AddGameState(State.Info, new Info(_window, scale));
        _stateManager.AddGameState(State.Game, new Game(_window, scale));
        _stateManager.AddGameState(State.Menu, new Menu(_window, scale));
        _stateManager.AddGameState(State.SongMenu, new SongMenu(_window, scale));
        _stateManager.AddGameState(State.Pause, new Pause(_window, scale));
        _stateManager.AddGameState(State.Finished, new Finished(_window, scale));

        _stateManager.Info();
    }

    private void HandleEvents()
    {
        _window.DispatchEvents();
    }

    private void Update(float deltaTime)
    {
        ChangeVolume(deltaTime);

        _stateManager.Update(deltaTime);
        _inputManager.Update(deltaTime);
    }

    private void Draw()
    {
        _window.Clear(Color.Black);

        _stateManager.Draw(_window);

        _window.Display();
    }

    /// <summary>
    /// Handler for the Closed event, which only fires from DispatchEvents. Closing makes IsOpen
    /// false, so Run's loop ends after the current frame.
    /// </summary>
    private void OnWindowClose(object? sender, EventArgs e)
    {
        Close();
    }

    private void ChangeVolume(float deltaTime)
    {
        if (_inputManager.GetCommandPressed(Command.VolumeDown))
        {
            // The volume changes by 50 units per second while a key is held; at the 144 fps limit
            // that is about 0.35 per frame.
            GameSettings.ChangeVolume(deltaTime * -50);
        }
        if (_inputManager.GetCommandPressed(Command.VolumeUp))
        {
            GameSettings.ChangeVolume(deltaTime * 50);
        }
    }

    private void LoadTextures(string texDir)
    {
        _assetManager.LoadTexture("BG_1920x1080.png", texDir);
        _assetManager.LoadTexture("ShoeSole.png", texDir);
        _assetManager.LoadTexture("LightSheet.png", texDir);
        _assetManager.LoadTexture("KeySheet.png", texDir);
        _assetManager.LoadTexture("StartScreen_1920x1080.png", texDir);
        _assetManager.LoadTexture("BG_Menu_1920x1080.png", texDir);
        _assetManager.LoadTexture("BG_SongMenu_1920x1080.png", texDir);
        _assetManager.LoadTexture("BG_Empty.png", texDir);
    }

    private void LoadFonts(string fontDir)
    {
        _assetManager.LoadFont("BRUSHSCI.ttf", fontDir);
        _assetManager.LoadFont("MyriadProBoldSemiExtended.ttf", fontDir);
    }
}
