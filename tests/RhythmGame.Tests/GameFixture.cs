using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;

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
        WindowId = Xdotool("search", "--name", "Swingin' Beats").Trim();
        Xdotool("windowmove", "--sync", WindowId, 0, 0);
        Xdotool("mousemove", "--window", WindowId, 1, 1);
    }

    public State Current => Get<State>(StateManager.Instance, "_currentState");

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

    public void Click(float x, float y) => Xdotool("mousemove", "--window", WindowId, (int)x, (int)y, "click", 1);

    public void Key(string key) => Xdotool("key", "--window", WindowId, key);

    public void Pad(string line) => File.AppendAllText(PadFile, line + "\n");

    public string ErrorLog()
    {
        using var stream = new FileStream("error.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        return new StreamReader(stream).ReadToEnd();
    }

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
