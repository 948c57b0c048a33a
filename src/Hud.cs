/*
 * Shows each player's score and combo, plus the current table's highscore, placed at fractions of
 * a given background rectangle. Update does nothing, so the texts change only when UpdateScore is
 * called with the players' BeatBars. Player two's texts are drawn only in two-player mode.
 */
using SFML.Graphics;
using SFML.System;

public class Hud : GameObject
{
    private Font _font;
    private Text _player1Score;
    private Text _player1Combo;
    private Text _player2Score;
    private Text _player2Combo;
    private Text _highScoreTxt;

    private AssetManager _assetManager = AssetManager.Instance;

    public Hud(FloatRect backgroundRect, Vector2f scale)
    {
        Scale = scale;
        _font = _assetManager.GetFont("BRUSHSCI.ttf");
        _player1Score = new Text("0", _font, 80)
        {
            Position = new Vector2f(backgroundRect.Left + (backgroundRect.Width * 0.01f), backgroundRect.Top)
        };
        _player1Combo = new Text("0", _font, 80)
        {
            Position = new Vector2f(backgroundRect.Left + (backgroundRect.Width * 0.125f), backgroundRect.Top + (backgroundRect.Height * 0.55f)),
            Scale = scale
        };
        _player1Score.Scale = scale;
        _player2Score = new Text("0", _font, 80)
        {
            Position = new Vector2f(backgroundRect.Left + (backgroundRect.Width * 0.755f), backgroundRect.Top)
        };
        _player2Combo = new Text("0", _font, 80)
        {
            Position = new Vector2f(backgroundRect.Left + (backgroundRect.Width * 0.80f), backgroundRect.Top + (backgroundRect.Height * 0.55f)),
            Scale = scale
        };
        _player2Score.Scale = scale;

        // The highscore is read once at construction, so a new record does not show until a new
        // Hud is built. With no song the value is blank.
        _highScoreTxt = new Text($"Highscore: {GameSettings.Song?.CurrentTable?.Highscore}", _font, 80)
        {
            Position = new Vector2f(backgroundRect.Left + (backgroundRect.Width / 2), backgroundRect.Top),
        };
        // Centring the origin on the local bounds puts the text's middle at the rectangle's
        // horizontal centre.
        _highScoreTxt.Origin = new Vector2f(_highScoreTxt.GetLocalBounds().Left + (_highScoreTxt.GetLocalBounds().Width / 2), 0);
        _highScoreTxt.Scale = Scale;
    }

    public override void Update(float deltaTime)
    {
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_player1Score);
        window.Draw(_player1Combo);
        if (GameSettings.TwoPlayers)
        {
            window.Draw(_player2Score);
            window.Draw(_player2Combo);
        }
        window.Draw(_highScoreTxt);
    }

    public void UpdateScore(List<BeatBar> players)
    {
        // The list must hold at least one player; an empty list throws on index 0.
        _player1Score.DisplayedString = "P1: " + players[0].Score.ToString();
        _player1Combo.DisplayedString = "x " + players[0].Combo.ToString();
        if (players.Count > 1)
        {
            _player2Score.DisplayedString = "P2: " + players[1].Score.ToString();
            _player2Combo.DisplayedString = "x " + players[1].Combo.ToString();
        }
    }
}
