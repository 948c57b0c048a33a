[Collection("Game")]
public class PadTests
{
    private readonly GameFixture G;

    public PadTests(GameFixture fixture) => G = fixture;

    private void Press(int button)
    {
        G.Pad($"press 0 {button}");
        G.Pad($"release 0 {button}");
    }

    [Fact]
    public void TwoPlayersHaveTwoBarsAndPadZeroRatesOnlyPlayerTwo()
    {
        var buttons = new Dictionary<Command, int>
        {
            { Command.RUpP2, 3 }, { Command.RDownP2, 0 }, { Command.RLeftP2, 2 }, { Command.RRightP2, 1 }
        };
        G.StartPlay(twoPlayers: true);
        Assert.Equal(2, G.Players.Count);
        BeatBar one = G.Players[0];
        BeatBar two = G.Players[1];

        // Both right lanes have a note at 3 s; the pad plays player two's.
        G.PlayTo(3f);
        Press(buttons[GameFixture.NoteCommand(two, "_rightLane", 0)]);
        Assert.True(G.Until(() => two.Score != 0, deltaTime: 0));
        Assert.Equal((0, 3), (one.Score, two.Score));

        Assert.True(G.Until(() => G.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("Player 2 wins!", G.Shown("_winnerTxt"));
    }

    [Fact]
    public void PadStartPausesAndResumesAndTheStickAndAClickAButton()
    {
        G.StartPlay();
        Press(7);
        Assert.True(G.Until(() => G.Current == State.Pause));
        Press(7);
        Assert.True(G.Until(() => G.Current == State.Game));
        Press(7);
        Assert.True(G.Until(() => G.Current == State.Pause));

        // From left of CONTINUE, the stick moves the cursor onto it.
        GameFixture.Xdotool("mousemove", "--window", G.WindowId, 250, 130);
        Assert.True(G.Until(() => InputManager.Instance.MousePosition.X == 250));
        G.Pad("move 0 X 100");
        Assert.True(G.Until(() => InputManager.Instance.MousePosition.X > 340));
        G.Pad("move 0 X 0");
        G.Frame();
        Press(0);
        Assert.True(G.Until(() => G.Current == State.Game));
    }
}
