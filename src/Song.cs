/*
 * Builds a song from a list of file paths. An .ogg file becomes its Music, with the last one
 * winning, and recognised text files become rhythm tables sorted by difficulty. SetDifficulty then
 * picks the table that BeatBar and Hud read through CurrentTable. Until it is called, CurrentTable
 * is an empty table.
 */
using System.Globalization;
using SFML.Audio;

public class Song
{
    public string? Name { get; }
    public RythmTable CurrentTable { get; private set; } = new RythmTable();
    public List<RythmTable> TableList { get; } = new List<RythmTable>();
    public Music? Music { get; }

    private HighScoreManager _highScoreManager = HighScoreManager.Instance;

    public Song(string? name, string[] files)
    {
        Name = name;
        foreach (var file in files)
        {
            // The extension check is case-sensitive, so ".OGG" or ".TXT" files are skipped.
            if (Path.GetExtension(file) == ".ogg")
            {
                Music = new Music(file);
            }
            else if (Path.GetExtension(file) == ".txt")
            {
                RythmTable? table = null;

                // The first name match in this order wins. Other text files are ignored, as are
                // tables that fail to parse.
                if (file.Contains("easy.txt"))
                {
                    table = LoadRythmTable(file, Difficulty.EASY);

                }
                else if (file.Contains("easy_jazzy.txt"))
                {
                    table = LoadRythmTable(file, Difficulty.EASY_JAZZY);

                }
                else if (file.Contains("hard.txt"))
                {
                    table = LoadRythmTable(file, Difficulty.HARD);

                }
                else if (file.Contains("hard_jazzy.txt"))
                {
                    table = LoadRythmTable(file, Difficulty.HARD_JAZZY);

                }
                else if (file.Contains("each_beat.txt"))
                {
                    table = LoadRythmTable(file, Difficulty.EACH_BEAT);

                }

                if (table != null)
                {
                    TableList.Add(table);
                }
            }
        }

        // The sort follows the Difficulty enum order and is stable, so duplicates keep file order.
        TableList = TableList.OrderBy(x => x?.Difficulty).ToList();
    }

    public void SetDifficulty(Difficulty difficulty)
    {
        // This throws when no table has that difficulty; with duplicates the first in sorted order
        // is used.
        CurrentTable = TableList.First(x => x.Difficulty == difficulty);
    }

    private RythmTable? LoadRythmTable(string file, Difficulty difficulty)
    {
        List<float> left = new List<float>();
        List<float> right = new List<float>();

        string[] contents = File.ReadAllLines(file);
        RythmTable table = new RythmTable();
        for (int i = 0; i < contents.Length; i++)
        {
            // Only the first token on a line is read, so trailing text is ignored. An empty or
            // blank line leaves no token, which does not parse, so the table is dropped too.
            if (!float.TryParse(contents[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(), NumberStyles.Any, CultureInfo.InvariantCulture, out float beat))
                return null;

            if (i % 2 == 0)
            {
                left.Add(beat);
            }
            else
            {
                right.Add(beat);
            }
        }

        float left_beatDiff = Utils.GetMinBeatDiff(left);

        float right_beatDiff = Utils.GetMinBeatDiff(right);

        table.LeftLane = left.ToArray();
        table.RightLane = right.ToArray();
        table.Difficulty = difficulty;
        // The smaller of the two lanes' gaps is kept, which Lane uses to set its note speed.
        table.BeatDiff = left_beatDiff < right_beatDiff ? left_beatDiff : right_beatDiff;
        // The highscore is fetched by song name and difficulty when the table loads.
        table.Highscore = _highScoreManager.GetHighScore(Name, difficulty);

        return table;
    }
}
