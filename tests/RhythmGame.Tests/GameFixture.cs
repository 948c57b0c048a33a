using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using SFML.Graphics;

/// <summary>
/// One game for all tests, built by Main's own Initialize on a window of the test run's display,
/// and run a frame at a time on the one thread that owns the window. Input reaches it through the
/// X server (xdotool) or the pad file; reflection only starts frames and reads what is private.
/// </summary>
public class GameFixture
{
    public const float Step = 1 / 60f;

    public static readonly string SrcDir = FindSrcDir();

    public readonly string PadFile;
    public readonly string WindowId;

    private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
    private Main _main = null!;

    public GameFixture()
    {
        // The game reads ./Assets and writes highScore.txt and error.log where it runs.
        string dir = Directory.CreateTempSubdirectory("rhythm-game-").FullName;
        Directory.CreateSymbolicLink(Path.Combine(dir, "Assets"), Path.Combine(SrcDir, "Assets"));
        Directory.SetCurrentDirectory(dir);
        PadFile = Path.Combine(dir, "pad.txt");
        File.WriteAllText(PadFile, "connect 0\n");
        Environment.SetEnvironmentVariable("SFML_JOYSTICK_FILE", PadFile);

        new Thread(() =>
        {
            foreach (Action action in _work.GetConsumingEnumerable()) action();
        }) { IsBackground = true }.Start();

        Do(() =>
        {
            Logger.Init();
            _main = new Main(false, 768, 432);
            Call(_main, "Initialize");
        });
        // The game's window is the only one on the test run's display so far.
        WindowId = Xdotool("search", "--onlyvisible", "--name", ".").Trim();
        Xdotool("windowmove", "--sync", WindowId, 0, 0);
        Xdotool("mousemove", "--window", WindowId, 1, 1);
    }

    public State Current => Get<State>(StateManager.Instance, "_currentState");

    public List<BeatBar> Players => Get<List<BeatBar>>(Screen(State.Game), "_players");

    public string Shown(string finishedText) => Get<Text>(Screen(State.Finished), finishedText).DisplayedString;

    public GameState Screen(State state) => Get<Dictionary<State, GameState>>(StateManager.Instance, "_stateInstances")[state];

    /// <summary>
    /// From the main menu to play of the song's first chart (EASY), as a player clicks it.
    /// </summary>
    public void StartPlay(bool twoPlayers = false)
    {
        Do(StateManager.Instance.Menu);
        Click(384, twoPlayers ? 173 : 130);
        Assert.True(Until(() => Current == State.SongMenu));
        Click(276, 52);
        Assert.True(Until(() => Current == State.Game));
        // The first frame of play starts the music.
        Frame(0);
    }

    /// <summary>
    /// Plays until the bars' play time is exactly the given time. Each frame waits for the music,
    /// as BeatBar does, so that every frame moves the notes.
    /// </summary>
    public void PlayTo(float time)
    {
        float playtime;
        while ((playtime = Get<float>(Players[0], "_playtime")) < time - 1e-4f)
        {
            Assert.True(SpinWait.SpinUntil(() => GameSettings.Song!.Music!.PlayingOffset.AsSeconds() > playtime + 0.05f, 5000));
            Frame(Math.Min(Step, time - playtime));
        }
    }

    /// <summary>
    /// Runs the action on the window's thread and waits for it.
    /// </summary>
    public void Do(Action action)
    {
        ExceptionDispatchInfo? error = null;
        using var done = new ManualResetEventSlim();
        _work.Add(() =>
        {
            try { action(); }
            catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            done.Set();
        });
        done.Wait();
        error?.Throw();
    }

    /// <summary>
    /// One pass of Main.Run's loop.
    /// </summary>
    public void Frame(float deltaTime = Step) => Do(() =>
    {
        Call(_main, "HandleEvents");
        Call(_main, "Update", deltaTime);
        Call(_main, "Draw");
    });

    public bool Until(Func<bool> done, float deltaTime = Step, double seconds = 5)
    {
        var watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds)
        {
            Frame(deltaTime);
            if (done()) return true;
        }
        return false;
    }

    public void Click(int x, int y) => Xdotool("mousemove", "--window", WindowId, x, y, "click", 1);

    public void Key(string key) => Xdotool("key", "--window", WindowId, key);

    public static string Pixel(string windowId, int x, int y) =>
        Run("import", "-window", windowId, "-crop", $"1x1+{x}+{y}", "-depth", 8, "txt:-").Split(' ', StringSplitOptions.RemoveEmptyEntries)[^2];

    public void Pad(string line) => File.AppendAllText(PadFile, line + "\n");

    public string ErrorLog()
    {
        using var stream = new FileStream("error.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        return new StreamReader(stream).ReadToEnd();
    }

    public static Command NoteCommand(BeatBar bar, string lane, int note) =>
        Get<Command>(Get<List<Note>>(Get<Lane>(bar, lane), "_notes")[note], "_command");

    public static T Get<T>(object obj, string field) =>
        (T)obj.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(obj)!;

    public static string Xdotool(params object[] args) => Run("xdotool", args);

    public static string Run(string program, params object[] args)
    {
        var info = new ProcessStartInfo(program) { RedirectStandardOutput = true };
        foreach (object arg in args) info.ArgumentList.Add(arg.ToString()!);
        using Process process = Process.Start(info)!;
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    private static void Call(object obj, string method, params object[] args) =>
        obj.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(obj, args);

    private static string FindSrcDir()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "src", "RhythmGame.csproj"))) dir = dir.Parent!;
        return Path.Combine(dir.FullName, "src");
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture> { }
