/// <summary>
/// Drives the shared game through the pad file, where each appended line is a pad event that the
/// game reads on later frames, so every check waits with Until instead of reading state at once.
/// One test plays two players and scores only player two from pad 0. The other toggles pause with
/// button 7, moves the cursor with the X axis, then presses button 0 to continue.
/// </summary>
[Collection("Game")]
public class PadTests
{
    private readonly GameFixture _game;

    public PadTests(GameFixture fixture) => _game = fixture;

    /// <summary>
    /// Appends a press and then a release of one button of pad 0; both lines are written before the
    /// next frame runs.
    /// </summary>
    private void Press(int button)
    {
        _game.Pad($"press 0 {button}");
        _game.Pad($"release 0 {button}");
    }

    [Fact]
    public void TwoPlayersHaveTwoBarsAndPadZeroRatesOnlyPlayerTwo()
    {
        // Pad button for each of player two's right-lane commands; the note's own command picks
        // the button, so the press matches whatever command the chart gave that note.
        var buttons = new Dictionary<Command, int>
        {
            { Command.RUpP2, 3 }, { Command.RDownP2, 0 }, { Command.RLeftP2, 2 }, { Command.RRightP2, 1 }
        };
        _game.StartPlay(twoPlayers: true);
        Assert.Equal(2, _game.Players.Count);
        BeatBar one = _game.Players[0];
        BeatBar two = _game.Players[1];

        // Both right lanes have a note at 3 s; the pad plays player two's.
        _game.PlayTo(3f);
        Press(buttons[GameFixture.NoteCommand(two, "_rightLane", 0)]);
        // deltaTime 0 lets frames take in the press without moving the notes past the 3 s beat.
        Assert.True(_game.Until(() => two.Score != 0, deltaTime: 0));
        Assert.Equal((0, 3), (one.Score, two.Score));

        Assert.True(_game.Until(() => _game.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("Player 2 wins!", _game.Shown("_winnerTxt"));
    }

    [Fact]
    public void PadStartPausesAndResumesAndTheStickAndAClickAButton()
    {
        _game.StartPlay();
        Press(7);
        Assert.True(_game.Until(() => _game.Current == State.Pause));
        Press(7);
        Assert.True(_game.Until(() => _game.Current == State.Game));
        Press(7);
        Assert.True(_game.Until(() => _game.Current == State.Pause));

        // From left of CONTINUE, the stick moves the cursor onto it.
        GameFixture.Xdotool("mousemove", "--window", _game.WindowId, 250, 130);
        // Waits until the game has taken in the xdotool move, so the stick's push starts from X
        // 250.
        Assert.True(_game.Until(() => InputManager.Instance.MousePosition.X == 250));
        _game.Pad("move 0 X 100");
        Assert.True(_game.Until(() => InputManager.Instance.MousePosition.X > 340));
        // Centring the axis and running one frame stops the cursor before button 0 is pressed.
        _game.Pad("move 0 X 0");
        _game.Frame();
        Press(0);
        Assert.True(_game.Until(() => _game.Current == State.Game));
    }
}
