/// <summary>
/// Reads window settings from config.json in the working directory when it exists. Without it the
/// window is 768 by 432 and not fullscreen, and any smaller configured size, including a missing 0,
/// is raised to those minimums. The game then runs; an exception closes it, is logged, and waits
/// for a key before the log is flushed.
/// </summary>
internal class Program
{
    private static void Main(string[] args)
    {
        Main? main = null;

        uint width = 768;
        uint height = 432;

        string configFilePath = "config.json";
        string? jsonContent = File.Exists(configFilePath) ? File.ReadAllText(configFilePath) : null;

        ConfigurationData? configData = !string.IsNullOrEmpty(jsonContent) ? System.Text.Json.JsonSerializer.Deserialize<ConfigurationData>(jsonContent) : null;

        bool fullscreen = configData?.FullScreen ?? false;
        uint sizeX = configData?.WindowWidth ?? width;
        uint sizeY = configData?.WindowHeight ?? height;

        // Ensure minimum window size
        sizeX = (sizeX < width) ? width : sizeX;
        sizeY = (sizeY < height) ? height : sizeY;

        Logger.Init();

        try
        {
            main = new Main(fullscreen, sizeX, sizeY);
            main.Run();
        }
        catch (Exception e)
        {
            main?.Close();
            Logger.LogError(e);
            Console.WriteLine("Press key to quit.");
            Console.ReadKey();
        }

        Logger.Flush();
    }
}
