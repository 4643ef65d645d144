/*
 * Runs the service host as its own process, the way its start command does, with its data folder
 * (the product's logs, the Windows stand-in's package state) in a temporary folder and the update
 * feed at a local address.
 */
using System.Diagnostics;
using System.Text.Json;
using Windows;

namespace ServiceHost.Tests;

internal sealed class HostRun : IDisposable
{
    /// <summary>
    /// Holds every process that Start launched, so Dispose can kill those still running.
    /// </summary>
    private readonly List<Process> processes = [];

    /// <summary>
    /// Each instance gets a new temporary folder, which Start passes to the host as XDG_DATA_HOME.
    /// </summary>
    public string Home { get; } = Directory.CreateTempSubdirectory("host").FullName;

    public string ProductDirectory => Path.Combine(Home, "QuareFen", "SolvaLio");

    /// <summary>
    /// Tests that set no feed rely on nothing answering on port 9 of the loopback address.
    /// </summary>
    public string FeedUri { get; set; } = "http://127.0.0.1:9/";

    public Process Start()
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SolvaLio.ServiceHost.dll")) { UseShellExecute = false };
        start.Environment["XDG_DATA_HOME"] = Home;
        // A double underscore in an environment variable name maps to the ":" section separator in
        // .NET configuration, so this sets UpdateSettings:UpdateUri.
        start.Environment["UpdateSettings__UpdateUri"] = FeedUri;
        var process = Process.Start(start)!;
        processes.Add(process);
        return process;
    }

    /// <summary>
    /// A missing or locked log reads as an empty string.
    /// </summary>
    public string Log(string name) => Read(Path.Combine(ProductDirectory, "Logs", name + ".log"));

    public string WindowsLog => Read(Path.Combine(Home, "WindowsStandIn", "windows.log"));

    public string UpdateRepository => Read(Path.Combine(ProductDirectory, "PackageUpdates.json"));

    public PackageState Packages
    {
        // A missing file reads as an empty string, on which JsonSerializer throws, so the getter
        // needs the host or the setter to have written the state first.
        get => JsonSerializer.Deserialize<PackageState>(Read(Path.Combine(Home, "WindowsStandIn", "packages.json")))!;
        set
        {
            // The folder is created first, so the state can be written before the host has ever
            // run.
            Directory.CreateDirectory(Path.Combine(Home, "WindowsStandIn"));
            File.WriteAllText(Path.Combine(Home, "WindowsStandIn", "packages.json"), JsonSerializer.Serialize(value));
        }
    }

    public static PackageRecord Package(string name, string version, bool optional = false, params string[] optionalPackages) =>
        new() { Name = name, Publisher = Feed.Publisher, Version = version, Architecture = "x64", IsOptional = optional, OptionalPackages = [.. optionalPackages] };

    /// <summary>
    /// Sends SIGTERM so the host shuts down as on a normal stop, unlike Process.Kill; it waits only
    /// for the kill command, not for the host.
    /// </summary>
    public static void Terminate(Process process) => Process.Start("kill", $"-TERM {process.Id}")!.WaitForExit();

    /// <summary>
    /// Polls every 100 ms and fails once the limit passes; the default of 30 s allows about 300
    /// polls.
    /// </summary>
    public static void WaitFor(Func<bool> condition, string what, int seconds = 30)
    {
        var stopwatch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(seconds), $"Timed out waiting for {what}");
            Thread.Sleep(100);
        }
    }

    public static void WaitForExit(Process process, int seconds = 30) => Assert.True(process.WaitForExit(seconds * 1000), "The host did not exit");

    private static string Read(string path)
    {
        try
        {
            // A missing file and an IOException both give an empty string, so polling while the
            // host writes does not fail the test.
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
        catch (IOException)
        {
            return string.Empty;
        }
    }

    public void Dispose()
    {
        // Only processes that are still running are killed.
        foreach (var process in processes.Where(p => !p.HasExited))
        {
            process.Kill();
        }
    }
}
