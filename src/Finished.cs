/*
 * Shows the end-of-song screen with each player's score, the winner in two-player mode, the stored
 * or new high score, and buttons for restart, song list and main menu. The constructor builds the
 * background and buttons once. Initialize replaces all four texts with empty ones anchored to the
 * background. UpdateScore then fills the texts and saves a better score through HighScoreManager.
 * UpdateScore must run after Initialize, because Initialize would blank what it wrote.
 */
using SFML.Graphics;
using SFML.System;

public class Finished : GameState
{
    private Sprite _bgSprite;
    private Font _font;

    private AssetManager _assetManager = AssetManager.Instance;
    private StateManager _stateManager = StateManager.Instance;
    private HighScoreManager _highScoreManager = HighScoreManager.Instance;

    private List<Button> _buttons = new List<Button>();
    private Text _highScoreTxt = new Text();
    private Text _winnerTxt = new Text();
    private Text _player1Score = new Text();
    private Text _player2Score = new Text();

    public Finished(RenderWindow window, Vector2f scale)
    {
        Scale = scale;

        _font = _assetManager.GetFont("BRUSHSCI.ttf");

        _bgSprite = new Sprite(_assetManager.GetTexture("BG_Menu_1920x1080.png"));
        _bgSprite.Scale = Scale;
        _bgSprite.Position = new Vector2f(
            (window.Size.X - _bgSprite.GetGlobalBounds().Width) / 2,
            (window.Size.Y - _bgSprite.GetGlobalBounds().Height) / 2);

        AddButtons();
    }

    public override void Initialize()
    {
        // Each text is rebuilt at size 80 with the background's scale, so it grows and shrinks
        // with the window. The high score is anchored at the centre of the top edge and the winner
        // line at 85% of the height.
        _highScoreTxt = new Text("", _font, 80);
        _highScoreTxt.Position = new Vector2f(_bgSprite.GetGlobalBounds().Left + (_bgSprite.GetGlobalBounds().Width / 2), _bgSprite.GetGlobalBounds().Top);
        _highScoreTxt.Scale = Scale;

        _winnerTxt = new Text("", _font, 80);
        _winnerTxt.Position = new Vector2f(_bgSprite.GetGlobalBounds().Left + (_bgSprite.GetGlobalBounds().Width / 2), _bgSprite.GetGlobalBounds().Top + (_bgSprite.GetGlobalBounds().Height * 0.85f));
        _winnerTxt.Scale = Scale;

        _player1Score = new Text("", _font, 80);
        // P1 starts at 1% and P2 at 75.5% of the background width, on the top edge. Their origin
        // is the default top-left, so the text extends rightward from those points.
        _player1Score.Position = new Vector2f(_bgSprite.GetGlobalBounds().Left + (_bgSprite.GetGlobalBounds().Width * 0.01f), _bgSprite.GetGlobalBounds().Top);
        _player1Score.Scale = Scale;

        _player2Score = new Text("", _font, 80);
        _player2Score.Position = new Vector2f(_bgSprite.GetGlobalBounds().Left + (_bgSprite.GetGlobalBounds().Width * 0.755f), _bgSprite.GetGlobalBounds().Top);
        _player2Score.Scale = Scale;
    }

    public override void Update(float deltaTime)
    {
        _buttons.ForEach(x => x.Update(deltaTime));
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_bgSprite);

        window.Draw(_highScoreTxt);
        window.Draw(_player1Score);
        window.Draw(_player2Score);
        window.Draw(_winnerTxt);

        _buttons.ForEach(x => x.Draw(window));
    }

    public void UpdateScore(List<BeatBar> players, Song song)
    {
        // players[0] is player 1, matching the order in which Game adds its BeatBars. In
        // one-player mode only this entry is read, and the P2 and winner texts keep the empty
        // strings Initialize gave them.
        int player1Score = players[0].Score;
        int highscore = player1Score;
        _player1Score.DisplayedString = $"P1: {player1Score}";

        if (GameSettings.TwoPlayers)
        {
            var player2Score = players[1].Score;
            _player2Score.DisplayedString = $"P2: {player2Score}";

            // The higher score wins and becomes the candidate high score. For 120 against 150 the
            // text reads "Player 2 wins!" and 150 is compared. A tie uses the shared value.
            if (player1Score > player2Score)
            {
                _winnerTxt.DisplayedString = "Player 1 wins!";
                highscore = player1Score;
            }
            else if (player1Score < player2Score)
            {
                _winnerTxt.DisplayedString = "Player 2 wins!";
                highscore = player2Score;
            }
            else
            {
                _winnerTxt.DisplayedString = "Draw";
                highscore = player1Score;
            }
            // The origin moves to the text's horizontal centre so the string stays centred on its
            // anchor at any length. It is set after each new string because the bounds change with
            // the text.
            _winnerTxt.Origin = new Vector2f(_winnerTxt.GetLocalBounds().Left + (_winnerTxt.GetLocalBounds().Width / 2), _winnerTxt.GetLocalBounds().Top);
        }

        // Records are kept per song name and difficulty, so each table of a song has its own high
        // score.
        var oldHighScore = _highScoreManager.GetHighScore(song.Name, song.CurrentTable.Difficulty);

        // Only a strictly higher score counts: matching the record shows the old value and saves
        // nothing. A new record is also stored on the current table, so the in-memory table agrees
        // with what was saved.
        if (highscore > oldHighScore)
        {
            song.CurrentTable.Highscore = highscore;
            _highScoreTxt.DisplayedString = $"New highscore: {highscore}";
            _highScoreManager.SaveHighScore(song.Name, song.CurrentTable.Difficulty, highscore);
        }
        else
        {
            _highScoreTxt.DisplayedString = $"Highscore: {oldHighScore}";
        }

        _highScoreTxt.Origin = new Vector2f(_highScoreTxt.GetLocalBounds().Left + (_highScoreTxt.GetLocalBounds().Width / 2), 0);
    }

    private void AddButtons()
    {

        // The buttons share the background's centre x and step down from 30% to 50% of its height.
        // Each is 250 by 80 before scaling.
        Button restart = new Button("RESTART", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.3f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        restart.OnClick += OnRestartGame;

        Button songMenu = new Button("SONG MENU", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.4f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        songMenu.OnClick += () => _stateManager.SongMenu();

        Button menu = new Button("MENU", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width / 2, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.5f), new Vector2f(250, 80), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        menu.OnClick += () => _stateManager.Menu();

        _buttons.Add(restart);
        _buttons.Add(songMenu);
        _buttons.Add(menu);
    }

    /// <summary>
    /// Goes through StateManager.StartGame, the same call the song list uses to begin a run.
    /// </summary>
    private void OnRestartGame()
    {
        _stateManager.StartGame();
    }
}
