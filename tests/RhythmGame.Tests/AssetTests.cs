/*
 * Checks the asset cache and the drawing helpers against the game held by the shared "Game"
 * collection fixture. The first test loads a placeholder tone as both music and sound, then
 * compares repeated lookups by name and tries unknown names. The second draws a floor, a path and
 * a rectangle outline into the game's own window through _game.Do, displays the frame, and samples
 * pixels of that window by its id.
 */
using SFML.Graphics;
using SFML.System;

[Collection("Game")]
public class AssetTests
{
    private readonly GameFixture _game;

    public AssetTests(GameFixture fixture) => _game = fixture;

    [Fact]
    public void MusicAndSoundAreCachedByNameAndAnUnknownNameThrows()
    {
        AssetManager assets = AssetManager.Instance;
        string dir = Path.Combine("Assets", "Music", "Placeholder Tone");
        assets.LoadMusic("tone.ogg", dir);
        assets.LoadSound("tone.ogg", dir);

        Assert.Same(assets.GetMusic("tone.ogg"), assets.GetMusic("tone.ogg"));
        // Precision 1 rounds both values to one decimal, so the tone must last from 14.95 up to
        // 15.05 seconds.
        Assert.Equal(15f, assets.GetMusic("tone.ogg").Duration.AsSeconds(), 1);
        Assert.Same(assets.GetSound("tone.ogg"), assets.GetSound("tone.ogg"));
        Assert.Throws<ArgumentException>(() => assets.GetMusic("none.ogg"));
        Assert.Throws<ArgumentException>(() => assets.GetSound("none.ogg"));
    }

    [Fact]
    public void GeometricHelpersDrawWhereTheyAreTold()
    {
        _game.Do(() =>
        {
            RenderWindow window = GameFixture.Get<RenderWindow>(GameFixture.Get<Main>(_game, "_main"), "_window");
            window.Clear(Color.Black);
            DrawGeometric.DrawFloor(window, new Vector2f(0, 0), new Vector2i { X = 2, Y = 2 }, new Vector2i { X = 20, Y = 20 });
            DrawGeometric.DrawPath(window, new List<Vector2f> { new Vector2f(100, 100), new Vector2f(200, 100), new Vector2f(150, 200) });
            DrawGeometric.DrawRectOutline(window, new Vector2f(300.5f, 100.5f), 100, 50, CustumColor.CURTON_YELLOW);
            window.Display();
        });

        // The 2 by 2 floor of 20-pixel tiles from the origin alternates colours: the tile centres
        // (10,10) and (30,30) are white, (30,10) and (10,30) black.
        Assert.Equal(("#FFFFFF", "#000000", "#000000", "#FFFFFF"),
            (GameFixture.Pixel(_game.WindowId, 10, 10), GameFixture.Pixel(_game.WindowId, 30, 10), GameFixture.Pixel(_game.WindowId, 10, 30), GameFixture.Pixel(_game.WindowId, 30, 30)));
        // A circle at each point, and the closing line from the last point to the first.
        Assert.Equal("#FF0000", GameFixture.Pixel(_game.WindowId, 150, 200));
        // (125,150) is halfway between the last point (150,200) and the first (100,100), so only
        // the closing line can colour it.
        Assert.Equal("#FF0000", GameFixture.Pixel(_game.WindowId, 125, 150));
        // The outline spans x 300.5 to 400.5 and y 100.5 to 150.5, so (400,125) lies on its right
        // edge, while the black centre (350,125) shows the inside stays unfilled.
        Assert.Equal("#FFDD00", GameFixture.Pixel(_game.WindowId, 400, 125));
        Assert.Equal("#000000", GameFixture.Pixel(_game.WindowId, 350, 125));
    }
}
