/*
 * Song selection screen: for each song from AssetManager it draws a title row with one button per
 * difficulty table, plus a Menu button in the lower right. The rows are built once in the
 * constructor, so the list shows only the songs loaded before then. A difficulty button stores its
 * song and difficulty in GameSettings and starts the game.
 */
using SFML.Graphics;
using SFML.System;

public class SongMenu : GameState
{
    private Sprite _bgSprite;
    private Font _font;

    private AssetManager _assetManager = AssetManager.Instance;
    private StateManager _stateManager = StateManager.Instance;

    private List<Button> _buttons = new List<Button>();
    private List<Text> _titles = new List<Text>();

    public SongMenu(RenderWindow window, Vector2f scale)
    {
        Scale = scale;

        _font = _assetManager.GetFont("MyriadProBoldSemiExtended.ttf");

        _bgSprite = new Sprite(_assetManager.GetTexture("BG_Empty.png"));
        _bgSprite.Scale = Scale;
        _bgSprite.Position = new Vector2f(
            (window.Size.X - _bgSprite.GetGlobalBounds().Width) / 2,
            (window.Size.Y - _bgSprite.GetGlobalBounds().Height) / 2);

        AddSongs();
    }

    public override void Initialize()
    {
        return;
    }

    public override void Update(float deltaTime)
    {
        _buttons.ForEach(x => x.Update(deltaTime));
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_bgSprite);

        _buttons.ForEach(x => x.Draw(window));
        _titles.ForEach(x => window.Draw(x));
    }

    private void AddSongs()
    {
        List<Song> songs = _assetManager.GetSongs();

        for (int i = 0; i < songs.Count; i++)
        {
            // Row i sits 5% in from the left at 12% of the height times i+1, so the first row is
            // at 12% and the fifth at 60%.
            Vector2f songPos = new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width * 0.05f, _bgSprite.GetGlobalBounds().Top + (_bgSprite.GetGlobalBounds().Height * 0.12f * (i + 1)));

            Text title = new Text(songs[i].Name ?? "", _font, 40);
            title.Position = songPos;
            // The origin is at the text's left edge and vertical middle, so each title is
            // vertically centred on its row.
            title.Origin = new Vector2f(title.GetLocalBounds().Left, title.GetLocalBounds().Top + title.GetLocalBounds().Height / 2);
            title.Scale = Scale;
            _titles.Add(title);

            for (int j = 0; j < songs[i].TableList.Count; j++)
            {
                // Copied into locals inside the loop so each click handler captures its own song
                // and difficulty. Capturing i or j would read their final values after the loops
                // end.
                var song = songs[i];
                var difficulty = songs[i].TableList[j].Difficulty;
                // Button j lies 18% plus 13% times j+1 of the width right of the title. With the
                // title at 5%, the first button is at 36% and the fourth at 75%.
                Button tableButton = new Button(songs[i].TableList[j].Difficulty.ToString(), new Vector2f(songPos.X + (_bgSprite.GetGlobalBounds().Width * 0.18f) + _bgSprite.GetGlobalBounds().Width * 0.13f * (j + 1), songPos.Y), new Vector2f(220, 75), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
                tableButton.OnClick += () => { OnStartGame(song, difficulty); };
                _buttons.Add(tableButton);
            }
        }

        Button menu = new Button("MENU", new Vector2f(_bgSprite.GetGlobalBounds().Left + _bgSprite.GetGlobalBounds().Width * 0.93f, _bgSprite.GetGlobalBounds().Top + _bgSprite.GetGlobalBounds().Height * 0.95f), new Vector2f(200, 75), Color.White, CustumColor.CURTON_RED, 30, _assetManager.GetFont("MyriadProBoldSemiExtended.ttf"), Scale);
        menu.OnClick += () => _stateManager.Menu();
        _buttons.Add(menu);
    }

    private void OnStartGame(Song song, Difficulty difficulty)
    {
        // Song and difficulty are set before StartGame, because Game.Initialize sends the player
        // back here when Song or its CurrentTable is null.
        GameSettings.Song = song;
        GameSettings.Song.SetDifficulty(difficulty);
        _stateManager.StartGame();
    }
}
