/*
 * Plays the easy chart of the shared game's song through real key presses and clicks, checking
 * ratings, score, combo, pause and restart, saved high scores, volume limits and the missing-song
 * error path. PlayTo advances play to exact chart times. Presses are then polled with deltaTime 0
 * so that the note being checked stays at its time. Most tests begin from the main menu through
 * StartPlay, since all of them share one game and one working directory.
 */
using SFML.Audio;
using SFML.Graphics;

[Collection("Game")]
public class PlayTests
{
    private readonly GameFixture _game;

    public PlayTests(GameFixture fixture) => _game = fixture;

    /// <summary>
    /// Player one's left-lane keys by command; a note's command picks the key that hits it.
    /// </summary>
    private static readonly Dictionary<Command, string> LeftKeys = new Dictionary<Command, string>
    {
        { Command.LUpP1, "w" }, { Command.LLeftP1, "a" }, { Command.LDownP1, "s" }, { Command.LRightP1, "d" }
    };

    [Fact]
    public void HitsAreRatedAndScoredAndAMissResetsTheCombo()
    {
        _game.StartPlay();
        BeatBar bar = _game.Players.Single();
        Sprite light = GameFixture.Get<Sprite>(bar, "_lightSprite");

        // The easy chart's left lane has beats at 2, 4 and 6 s, its right lane at 3, 5 and 7 s.
        _game.PlayTo(2f);
        // The matching key pressed exactly on the 2 s beat gives score 3 and combo 1.
        _game.Key(LeftKeys[GameFixture.NoteCommand(bar, "_leftLane", 0)]);
        Assert.True(_game.Until(() => bar.Score != 0, deltaTime: 0));
        Assert.Equal((3, 1), (bar.Score, bar.Combo));
        Assert.Equal(640, light.TextureRect.Left);

        // By 3.95 s the 3 s right note has passed unplayed: the score stays 3, the combo drops to
        // 0 and the light shows another frame.
        _game.PlayTo(3.95f);
        Assert.Equal((3, 0), (bar.Score, bar.Combo));
        Assert.Equal(1920, light.TextureRect.Left);

        _game.PlayTo(4f);
        // A key other than the note's own command, pressed at 4 s, still scores, so the score goes
        // from 3 to 4 with combo 1.
        _game.Key(LeftKeys.First(x => x.Key != GameFixture.NoteCommand(bar, "_leftLane", 1)).Value);
        Assert.True(_game.Until(() => bar.Score != 3, deltaTime: 0));
        Assert.Equal((4, 1), (bar.Score, bar.Combo));
        Assert.Equal(1280, light.TextureRect.Left);
        // The HUD's private text shows the same score during play.
        Assert.Equal("P1: 4", GameFixture.Get<Text>(GameFixture.Get<Hud>(_game.Screen(State.Game), "_hud"), "_player1Score").DisplayedString);

        Assert.True(_game.Until(() => _game.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("P1: 4", _game.Shown("_player1Score"));
    }

    [Fact]
    public void EscapePausesContinueResumesTheSameRunAndRestartStartsAFreshOne()
    {
        _game.StartPlay();
        _game.PlayTo(1f);
        List<BeatBar> players = _game.Players;

        _game.Key("Escape");
        Assert.True(_game.Until(() => _game.Current == State.Pause));
        // NotEqual accepts either paused or stopped music.
        Assert.NotEqual(SoundStatus.Playing, GameSettings.Song!.Music!.Status);
        float gameTime = GameFixture.Get<float>(_game.Screen(State.Game), "_gameTime");

        // The menu's first button continues: a frame later the music plays, the bar list is the
        // same object, and game time has moved past the paused value.
        _game.Click(384, 130);
        Assert.True(_game.Until(() => _game.Current == State.Game));
        _game.Frame();
        Assert.Equal(SoundStatus.Playing, GameSettings.Song.Music.Status);
        Assert.Same(players, _game.Players);
        Assert.True(GameFixture.Get<float>(_game.Screen(State.Game), "_gameTime") > gameTime);

        _game.Key("Escape");
        Assert.True(_game.Until(() => _game.Current == State.Pause));
        // The second button restarts: the bars are new objects and game time is back below the
        // paused value.
        _game.Click(384, 173);
        Assert.True(_game.Until(() => _game.Current == State.Game));
        Assert.NotSame(players, _game.Players);
        Assert.True(GameFixture.Get<float>(_game.Screen(State.Game), "_gameTime") < gameTime);
    }

    [Fact]
    public void ResultsSaveOnlyAScoreAboveTheStoredOneAndNameTheWinner()
    {
        // Seeds a stored EASY record of 2, so a 3-point run beats it.
        File.WriteAllText("highScore.txt", "Placeholder Tone;EASY:2;HARD:0;\n");
        _game.StartPlay();
        BeatBar bar = _game.Players[0];
        _game.PlayTo(2f);
        _game.Key(LeftKeys[GameFixture.NoteCommand(bar, "_leftLane", 0)]);
        Assert.True(_game.Until(() => bar.Score == 3, deltaTime: 0));
        Assert.True(_game.Until(() => _game.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("New highscore: 3", _game.Shown("_highScoreTxt"));
        Assert.Equal("", _game.Shown("_winnerTxt"));
        Assert.Contains("EASY:3;", File.ReadAllText("highScore.txt"));

        // RESTART, and a run with no hits.
        _game.Click(384, 130);
        // The RESTART run hits nothing, and its 0 doesn't beat 3: the text reads Highscore and the
        // file keeps EASY:3.
        Assert.True(_game.Until(() => _game.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("Highscore: 3", _game.Shown("_highScoreTxt"));
        Assert.Contains("EASY:3;", File.ReadAllText("highScore.txt"));

        // Two players who both score nothing draw.
        _game.StartPlay(twoPlayers: true);
        Assert.True(_game.Until(() => _game.Current == State.Finished, deltaTime: 0.5f));
        Assert.Equal("Draw", _game.Shown("_winnerTxt"));
    }

    [Fact]
    public void HoldingTwoRaisesThePlayingMusicsVolumeAndAChangePastTheRangeIsIgnored()
    {
        _game.StartPlay();
        Music music = GameSettings.Song!.Music!;
        float volume = music.Volume;

        // keydown holds 2 through the frames Until runs. keyup is sent before the assert, so a
        // failure can't leave the key held for later tests.
        GameFixture.Xdotool("keydown", "--window", _game.WindowId, "2");
        bool raised = _game.Until(() => music.Volume > volume + 10);
        GameFixture.Xdotool("keyup", "--window", _game.WindowId, "2");
        _game.Frame();
        Assert.True(raised);

        volume = music.Volume;
        // Changes that would take the volume to 101 or to -1 lie outside the range and leave it
        // unchanged.
        _game.Do(() => GameSettings.ChangeVolume(101 - volume));
        _game.Do(() => GameSettings.ChangeVolume(-volume - 1));
        Assert.Equal(volume, music.Volume);
    }

    [Fact]
    public void PlayWithNoSongLogsTheErrorAndReturnsToTheSongList()
    {
        Song? song = GameSettings.Song;
        try
        {
            // Both steps run in one Do on the window's thread, so no frame runs between clearing
            // the song and starting play.
            _game.Do(() =>
            {
                GameSettings.Song = null;
                StateManager.Instance.StartGame();
            });
            // One frame lets the game find no song, log the error and go back to the song list.
            _game.Frame();
            Assert.Equal(State.SongMenu, _game.Current);
            Assert.Contains("Song not initialized", _game.ErrorLog());
        }
        finally
        {
            // Puts the song back for the later tests that share the game.
            GameSettings.Song = song;
        }
    }
}
