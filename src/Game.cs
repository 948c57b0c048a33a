/*
 * Runs one play-through of the selected song. Initialize checks the song and its table, stops the
 * music, zeroes the clock, and builds one or two BeatBars plus a fresh HUD. Update then advances
 * the clock, keeps the music playing, and updates the players and HUD. It hands the players to the
 * finish screen a second after the music's length, or pauses when Start is pressed.
 */
using SFML.Graphics;
using SFML.System;

public class Game : GameState
{
    private Sprite _bgSprite;
    private List<BeatBar> _players = new List<BeatBar>();
    private Hud _hud;

    private float _gameTime;

    private AssetManager _assetManager = AssetManager.Instance;
    private InputManager _inputManager = InputManager.Instance;
    private StateManager _stateManager = StateManager.Instance;

    public Game(RenderWindow window, Vector2f scale)
    {
        Scale = scale;

        _bgSprite = new Sprite(_assetManager.GetTexture("BG_1920x1080.png"));
        _bgSprite.Scale = Scale;
        _bgSprite.Position = new Vector2f(
            (window.Size.X - _bgSprite.GetGlobalBounds().Width) / 2,
            (window.Size.Y - _bgSprite.GetGlobalBounds().Height) / 2);

        // The HUD is built here as well, so _hud holds an object from construction on. Initialize
        // replaces it for each run.
        _hud = new Hud(_bgSprite.GetGlobalBounds(), Scale);
    }

    public override void Initialize()
    {
        // A missing song or table is logged and the game returns to the song list before anything
        // is reset. The timer and player list are left as they were.
        if (GameSettings.Song == null)
        {
            Logger.LogError(new NullReferenceException("Song not initialized"));
            _stateManager.SongMenu();
            return;
        }
        if (GameSettings.Song.CurrentTable == null)
        {
            Logger.LogError(new NullReferenceException("Rythmtable not initialized"));
            _stateManager.SongMenu();
            return;
        }

        // The old music is stopped before the clock returns to zero, so a restart from the pause
        // or finish screen times the song from its beginning.
        GameSettings.StopSong();
        _gameTime = 0;

        _players = new List<BeatBar>();

        // Player 1 sits at 30% of the background width and is always added first, so it is
        // players[0] in Finished.UpdateScore. Each player gets its own left and right command sets
        // in up, left, down, right order, and all players share the song's current table.
        AddPlayer(new Vector2f(_bgSprite.GetGlobalBounds().Left + (_bgSprite.GetGlobalBounds().Width * 0.30f), _bgSprite.GetGlobalBounds().Top),
                new Commands(new Command[] { Command.LUpP1, Command.LLeftP1, Command.LDownP1, Command.LRightP1 }, new Command[] { Command.RUpP1, Command.RLeftP1, Command.RDownP1, Command.RRightP1 }),
                GameSettings.Song.CurrentTable);

        if (GameSettings.TwoPlayers)
        {
            AddPlayer(new Vector2f(_bgSprite.GetGlobalBounds().Left + (_bgSprite.GetGlobalBounds().Width * 0.70f), _bgSprite.GetGlobalBounds().Top),
                new Commands(new Command[] { Command.LUpP2, Command.LLeftP2, Command.LDownP2, Command.LRightP2 }, new Command[] { Command.RUpP2, Command.RLeftP2, Command.RDownP2, Command.RRightP2 }),
                GameSettings.Song.CurrentTable);
        }

        _hud = new Hud(_bgSprite.GetGlobalBounds(), Scale);
    }

    public override void Update(float deltaTime)
    {
        _gameTime += deltaTime;

        // Called every frame until the music's length, which also resumes the music after a pause;
        // past it the ended music is not started again during the grace below.
        if (_gameTime < GameSettings.Song.Music.Duration.AsSeconds())
            GameSettings.PlaySong();

        _players.ForEach(x => x.Update(deltaTime));

        _hud.Update(deltaTime);
        _hud.UpdateScore(_players);

        // One second of grace follows the music: for a 180-second track the finish screen is
        // requested once the clock passes 181 seconds.
        if (_gameTime > GameSettings.Song.Music.Duration.AsSeconds() + 1)
        {
            GameSettings.StopSong();
            _stateManager.FinishGame(_players, GameSettings.Song);
        }
        if (_inputManager.GetCommandDown(Command.Start))
        {
            GameSettings.PauseSong();
            _stateManager.PauseGame();
        }
    }
    public override void Draw(RenderWindow window)
    {
        window.Draw(_bgSprite);
        _players.ForEach(x => x.Draw(window));
        _hud.Draw(window);
    }

    private void AddPlayer(Vector2f position, Commands commands, RythmTable rythmTable)
    {
        BeatBar beatBar = new BeatBar(position, Scale, commands, rythmTable);
        _players.Add(beatBar);
    }
}
