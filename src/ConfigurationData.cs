/*
 * Window options read from the optional JSON config file at startup.
 */
using System.Text.Json.Serialization;

public class ConfigurationData
{
    public bool FullScreen { get; set; }

    public uint WindowWidth { get; set; }

    public uint WindowHeight { get; set; }
}
