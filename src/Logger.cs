/*
 * Sets the global Serilog logger with two sinks: the console shows only Error and above, while
 * error.log records every level with exception details.
 */
using System;
using Serilog;

public static class Logger
{
    public static void Init()
    {
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Verbose()
            .WriteTo.Console(restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Error, outputTemplate: "[{Timestamp:yyyy-MM-dd HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}")
            .WriteTo.File("error.log", restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose, outputTemplate: "[{Timestamp:yyyy-MM-dd HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();
    }

    public static void Flush()
    {
        // Writes out buffered events, so it belongs at shutdown.
        Log.CloseAndFlush();
    }

    public static void LogError(Exception ex)
    {
        Log.Error(ex, "Error occurred");
    }
}
