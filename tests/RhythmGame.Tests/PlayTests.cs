using SFML.Audio;
using SFML.Graphics;

[Collection("Game")]
public class PlayTests
{
    private readonly GameFixture G;

    public PlayTests(GameFixture fixture) => G = fixture;

    private static readonly Dictionary<Command, string> LeftKeys = new Dictionary<Command, string>
    {
        { Command.LUpP1, "w" }, { Command.LLeftP1, "a" }, { Command.LDownP1, "s" }, { Command.LRightP1, "d" }
    };

    [Fact]
    public void HitsAreRatedAndScoredAndAMissResetsTheCombo()
    {
        G.StartPlay();
        BeatBar bar = G.Players.Single();
        Sprite light = GameFixture.Get<Sprite>(bar, "_lightSprite");

        // The easy chart's left lane has beats at 2, 4 and 6 s, its right lane at 3, 5 and 7 s.
        G.PlayTo(2f);
        G.Key(LeftKeys[GameFixture.NoteCommand(bar, "_leftLane", 0)]);
        Assert.True(G.Until(() => bar.Score != 0, deltaTime: 0));
        Assert.Equal((3, 1), (bar.Score, bar.Combo));
        Assert.Equal(640, light.TextureRect.Left);

        G.PlayTo(3.95f);
        Assert.Equal((3, 0), (bar.Score, bar.Combo));
        Assert.Equal(1920, light.TextureRect.Left);

        G.PlayTo(4f);
        G.Key(LeftKeys.First(x => x.Key != GameFixture.NoteCommand(bar, "_leftLane", 1)).Value);
        Assert.True(G.Until(() => bar.Score != 3, deltaTime: 0));
        Assert.Equal((4, 1), (bar.Score, bar.Combo));
        Assert.Equal(1280, light.TextureRect.Left);
        Assert.Equal("P1: 4", GameFixture.Get<Text>(GameFixture.Get<Hud>(G.Screen(State.Game), "_hud"), "_player1Score").DisplayedString);

        Assert.True(G.Until(() => G.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("P1: 4", G.Shown("_player1Score"));
    }

    [Fact]
    public void EscapePausesContinueResumesTheSameRunAndRestartStartsAFreshOne()
    {
        G.StartPlay();
        G.PlayTo(1f);
        List<BeatBar> players = G.Players;

        G.Key("Escape");
        Assert.True(G.Until(() => G.Current == State.Pause));
        Assert.NotEqual(SoundStatus.Playing, GameSettings.Song!.Music!.Status);
        float gameTime = GameFixture.Get<float>(G.Screen(State.Game), "_gameTime");

        G.Click(384, 130);
        Assert.True(G.Until(() => G.Current == State.Game));
        G.Frame();
        Assert.Equal(SoundStatus.Playing, GameSettings.Song.Music.Status);
        Assert.Same(players, G.Players);
        Assert.True(GameFixture.Get<float>(G.Screen(State.Game), "_gameTime") > gameTime);

        G.Key("Escape");
        Assert.True(G.Until(() => G.Current == State.Pause));
        G.Click(384, 173);
        Assert.True(G.Until(() => G.Current == State.Game));
        Assert.NotSame(players, G.Players);
        Assert.True(GameFixture.Get<float>(G.Screen(State.Game), "_gameTime") < gameTime);
    }

    [Fact]
    public void ResultsSaveOnlyAScoreAboveTheStoredOneAndNameTheWinner()
    {
        File.WriteAllText("highScore.txt", "Placeholder Tone;EASY:2;HARD:0;\n");
        G.StartPlay();
        BeatBar bar = G.Players[0];
        G.PlayTo(2f);
        G.Key(LeftKeys[GameFixture.NoteCommand(bar, "_leftLane", 0)]);
        Assert.True(G.Until(() => bar.Score == 3, deltaTime: 0));
        Assert.True(G.Until(() => G.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("New highscore: 3", G.Shown("_highScoreTxt"));
        Assert.Equal("", G.Shown("_winnerTxt"));
        Assert.Contains("EASY:3;", File.ReadAllText("highScore.txt"));

        // RESTART, and a run with no hits.
        G.Click(384, 130);
        Assert.True(G.Until(() => G.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("Highscore: 3", G.Shown("_highScoreTxt"));
        Assert.Contains("EASY:3;", File.ReadAllText("highScore.txt"));

        G.StartPlay(twoPlayers: true);
        Assert.True(G.Until(() => G.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("Draw", G.Shown("_winnerTxt"));
    }

    [Fact]
    public void HoldingTwoRaisesThePlayingMusicsVolumeAndAChangePastTheRangeIsIgnored()
    {
        G.StartPlay();
        Music music = GameSettings.Song!.Music!;
        float volume = music.Volume;

        GameFixture.Xdotool("keydown", "--window", G.WindowId, "2");
        bool raised = G.Until(() => music.Volume > volume + 10);
        GameFixture.Xdotool("keyup", "--window", G.WindowId, "2");
        G.Frame();
        Assert.True(raised);

        volume = music.Volume;
        G.Do(() => GameSettings.ChangeVolume(101 - volume));
        G.Do(() => GameSettings.ChangeVolume(-volume - 1));
        Assert.Equal(volume, music.Volume);
    }

    [Fact]
    public void PlayWithNoSongLogsTheErrorAndReturnsToTheSongList()
    {
        Song? song = GameSettings.Song;
        try
        {
            G.Do(() =>
            {
                GameSettings.Song = null;
                StateManager.Instance.StartGame();
            });
            G.Frame();
            Assert.Equal(State.SongMenu, G.Current);
            Assert.Contains("Song not initialized", G.ErrorLog());
        }
        finally
        {
            GameSettings.Song = song;
        }
    }
}
