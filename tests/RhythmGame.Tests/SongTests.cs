/*
 * Checks chart loading and high-score storage directly, without running frames. It still joins the
 * Game collection, so it shares the fixture's working directory and highScore.txt with the other
 * tests. The assembly attribute runs all tests one after another, which the single game and its
 * one window thread need.
 */
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[Collection("Game")]
public class SongTests
{
    [Fact]
    public void SongFolderGivesTablesEasiestFirstSplitIntoLanesWithoutTheBadChart()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // Beats alternate between lanes in file order: 1.0, 2.0 and 3.5 go left, 1.5 and 2.25 go
        // right.
        File.WriteAllLines(Path.Combine(dir, "hard.txt"), new[] { "1.0", "1.5", "2.0", "2.25", "3.5" });
        File.WriteAllLines(Path.Combine(dir, "easy.txt"), new[] { "1", "2", "4", "4.5" });
        File.WriteAllLines(Path.Combine(dir, "hard_jazzy.txt"), new[] { "1", "2", "4" });
        // each_beat.txt has a non-number line and easy_jazzy.txt a blank one; neither chart
        // appears among the tables asserted below.
        File.WriteAllLines(Path.Combine(dir, "each_beat.txt"), new[] { "1", "two" });
        File.WriteAllLines(Path.Combine(dir, "easy_jazzy.txt"), new[] { "1", " ", "2" });

        Song song = new Song("Chart Rules", Directory.GetFiles(dir));

        Assert.Equal(new[] { Difficulty.EASY, Difficulty.HARD, Difficulty.HARD_JAZZY }, song.TableList.Select(x => x.Difficulty));
        RythmTable easy = song.TableList[0];
        Assert.Equal(new[] { 1f, 4f }, easy.LeftLane);
        Assert.Equal(new[] { 2f, 4.5f }, easy.RightLane);
        // The smallest gap within a lane: for easy, left 4 − 1 = 3 and right 4.5 − 2 = 2.5, so
        // 2.5; for hard, right 2.25 − 1.5 = 0.75.
        Assert.Equal(2.5f, easy.BeatDiff);
        RythmTable hard = song.TableList[1];
        Assert.Equal(new[] { 1f, 2f, 3.5f }, hard.LeftLane);
        Assert.Equal(new[] { 1.5f, 2.25f }, hard.RightLane);
        Assert.Equal(0.75f, hard.BeatDiff);
        // A lane with a single beat has no gap, so the other lane's gap is taken.
        Assert.Equal(3f, song.TableList[2].BeatDiff);
    }

    [Fact]
    public void EachDifficultyReadsItsOwnHighScoreAndASavedOneIsReadBack()
    {
        // The first record's song name itself contains EASY, yet Tune's EASY reads 10 and that
        // song's EASY reads 7.
        File.WriteAllText("highScore.txt", "EASY Other;EASY:7;\nTune;EASY_JAZZY:50;EASY:10;HARD_JAZZY:20;\n");
        HighScoreManager scores = HighScoreManager.Instance;

        Assert.Equal(10, scores.GetHighScore("Tune", Difficulty.EASY));
        Assert.Equal(50, scores.GetHighScore("Tune", Difficulty.EASY_JAZZY));
        Assert.Equal(0, scores.GetHighScore("Tune", Difficulty.HARD));
        // Saving HARD for Tune leaves its other difficulties as they were.
        scores.SaveHighScore("Tune", Difficulty.HARD, 30);
        Assert.Equal(30, scores.GetHighScore("Tune", Difficulty.HARD));
        Assert.Equal(20, scores.GetHighScore("Tune", Difficulty.HARD_JAZZY));
        Assert.Equal(7, scores.GetHighScore("EASY Other", Difficulty.EASY));

        // A song loaded afresh, as at the next start, carries its record.
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllLines(Path.Combine(dir, "hard.txt"), new[] { "1", "2" });
        // The new Song's only table, HARD, takes its Highscore from the record saved above.
        Assert.Equal(30, new Song("Tune", Directory.GetFiles(dir)).TableList[0].Highscore);
    }
}
