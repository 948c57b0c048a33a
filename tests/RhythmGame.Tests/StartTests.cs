/*
 * Starts the built game as its own process in the source folder and watches it through the X
 * server, then checks on the shared game that a key leaves the info screen for the menu. The
 * separate process runs without the pad-file variable. Its window is told apart from the shared
 * one by id.
 */
using System.Diagnostics;

[Collection("Game")]
public class StartTests
{
    private readonly GameFixture _game;

    public StartTests(GameFixture fixture) => _game = fixture;

    [Fact]
    public void BuiltGameStaysOnTheStartScreenWithNothingLoggedAndExitEndsIt()
    {
        string log = Path.Combine(GameFixture.SrcDir, "error.log");
        // Only growth of error.log counts, since the file may already hold entries.
        long logLength = File.Exists(log) ? new FileInfo(log).Length : 0;
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = GameFixture.SrcDir };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RhythmGame.dll"));
        info.Environment.Remove("SFML_JOYSTICK_FILE");
        using Process game = Process.Start(info)!;
        try
        {
            string id = "";
            // Polls up to 100 times, 100 ms apart, for a visible window other than the shared
            // game's.
            for (int i = 0; i < 100 && id == ""; i++, Thread.Sleep(100))
            {
                id = GameFixture.Xdotool("search", "--onlyvisible", "--name", ".").Split('\n')
                    .FirstOrDefault(x => x != "" && x != _game.WindowId) ?? "";
            }
            Assert.NotEqual("", id);
            // Moved to y 500, below the shared 432-pixel-high window at 0,0, so the pixel reads
            // see this window.
            GameFixture.Xdotool("windowmove", "--sync", id, 0, 500);
            Thread.Sleep(2000);
            Assert.False(game.HasExited);
            // The start screen's placeholder colour.
            Assert.Equal("#203060", GameFixture.Pixel(id, 5, 5));

            GameFixture.Xdotool("key", "--window", id, "space");
            // The menu's placeholder colour.
            Assert.True(SpinWait.SpinUntil(() => GameFixture.Pixel(id, 5, 5) == "#402050", 5000));
            // The menu's exit item must end the game with code 0 within 10 s and add nothing to
            // the log.
            GameFixture.Xdotool("mousemove", "--window", id, 384, 259, "click", 1);
            Assert.True(game.WaitForExit(10000));
            Assert.Equal(0, game.ExitCode);
            Assert.Equal(logLength, File.Exists(log) ? new FileInfo(log).Length : 0);
        }
        finally
        {
            if (!game.HasExited) game.Kill();
        }
    }

    [Fact]
    public void KeyOpensTheMenuAndOnePlayerOpensTheSongList()
    {
        // Puts the shared game on the Info state, whatever screen an earlier test left it on.
        _game.Do(StateManager.Instance.Info);
        _game.Key("space");
        Assert.True(_game.Until(() => _game.Current == State.Menu));

        _game.Click(384, 130);
        Assert.True(_game.Until(() => _game.Current == State.SongMenu));
        // The one-player button leaves TwoPlayers false.
        Assert.False(GameSettings.TwoPlayers);
    }
}
