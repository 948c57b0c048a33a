/*
 * Keeps high scores for each song and difficulty in a plain text file in the working directory.
 * GetHighScore reads a score, and SaveHighScore overwrites the entry for one difficulty. Both read
 * every line of the file, change the list in memory and write it all back. SaveHighScore reads the
 * file without creating it, so it depends on the file already existing, which a GetHighScore call
 * ensures.
 */
using System;
using System.IO;
using System.Linq;

public class HighScoreManager
{
    private static HighScoreManager? _instance;
    public static HighScoreManager Instance
    {
        get => _instance ?? (_instance = new HighScoreManager());
    }

    private string _highScoreFile = "highScore.txt";
    private HighScoreManager(){}

    /// <summary>
    /// Each line holds one song, e.g. "Song;Easy:120;Hard:0;". Missing song lines and difficulty
    /// entries are added with score 0, and the file is written only when nothing was found. A line
    /// belongs to the song whose name comes before its first ';'.
    /// </summary>
    public int GetHighScore(string songName, Difficulty difficulty)
    {
        // An empty file is created on first use so that ReadAllLines below does not throw.
        if (!File.Exists(_highScoreFile)) 
            File.AppendAllText(_highScoreFile,"");
        var highScoreContents = File.ReadAllLines(_highScoreFile).ToList();

        // The ';' after the name keeps a song called "Song" from matching a line that begins
        // "Songs;".
        if (!highScoreContents.Any(x => x.StartsWith(songName + ";")))
            highScoreContents.Add(songName + ";");

        for (int i = 0; i < highScoreContents.Count; i++)
        {
            string scoreText = difficulty.ToString() + ":";

            // Example: for the line "Song;Easy:120;" and Easy, the split on ';' gives "Song",
            // "Easy:120" and "", and the part holding "Easy:" parses to 120. For Hard, the line
            // becomes "Song;Easy:120;Hard:0;" and the loop goes on, so the file is saved and 0 is
            // returned.
            if (highScoreContents[i].StartsWith(songName + ";") && !highScoreContents[i].Contains(scoreText))
                highScoreContents[i] += difficulty.ToString() + ":0;";
            else if (highScoreContents[i].StartsWith(songName + ";") && highScoreContents[i].Contains(scoreText))
                return int.Parse(highScoreContents[i]
                .Split(';').First(x => x.Contains(scoreText)).Split(':')[1]);
        }
        File.WriteAllLines(_highScoreFile,highScoreContents);
        return 0;
    }

    /// <summary>
    /// The stored value is overwritten without comparing it to the new score, so the caller decides
    /// whether the new score is higher.
    /// </summary>
    public void SaveHighScore(string songName, Difficulty difficulty, int highScore)
    {
        var highScoreContents = File.ReadAllLines(_highScoreFile).ToList();

        if (!highScoreContents.Any(x => x.StartsWith(songName + ";")))
            highScoreContents.Add(songName + ";");

        for (int i = 0; i < highScoreContents.Count; i++)
        {
            string scoreText = difficulty.ToString() + ":";

            if (highScoreContents[i].StartsWith(songName + ";") && !highScoreContents[i].Contains(scoreText))
                highScoreContents[i] += difficulty.ToString() + ":0;";
            else if (highScoreContents[i].StartsWith(songName + ";") && highScoreContents[i].Contains(scoreText))
            {
                // Example: saving Hard as 300 into "Song;Easy:120;Hard:0;" splits it into "Song",
                // "Easy:120", "Hard:0" and "", replaces the third part with "Hard:300", and joins
                // it back to "Song;Easy:120;Hard:300;". The empty last part keeps the trailing
                // ';'.
                string[] highScores = highScoreContents[i].Split(';');
                for (int j = 0; j < highScores.Length; j++)
                {
                    if (highScores[j].Contains(scoreText))
                        highScores[j] = $"{difficulty}:{highScore}";
                }
                highScoreContents[i] = string.Join(';',highScores);
            }
            
        }

        // Every line is written back, including unchanged lines for other songs.
        File.WriteAllLines(_highScoreFile,highScoreContents);
    }

}
