/*
 * Test doubles for the updater's inputs: the installed package's identity, the settings, the feed
 * download, a staging check that finds no update, the clock and the running processes; and a logger that writes to a file the test reads.
 */
using QuareFen.Configuration;
using QuareFen.Core.Configuration;
using QuareFen.Logging;
using QuareFen.Packages;
using QuareFen.PackageUpdater.Service;
using QuareFen.Telemetry;
using QuareFen.Windows.Diagnostics;
using LogLevel = QuareFen.Core.Contracts.Interfaces.LogLevel;

namespace ServiceHost.Tests;

/// <summary>
/// Reports an installed package with a fixed identity; the family name comes from the optional
/// delegate, so a test can make it throw or block, and a null delegate or null result falls back to
/// the default.
/// </summary>
internal sealed class FakeAppInfo(Func<string>? familyName = null) : IAppInfoProvider
{
    public bool HasPackage => true;
    public string GetName() => "SolvaLio.Package";
    /// <summary>
    /// Uses the same publisher as the test feed, so a feed built by Feed matches this identity.
    /// </summary>
    public string GetPublisher() => Feed.Publisher;
    public Version GetAppVersion() => new(1, 0);
    public string GetAppFamilyName() => familyName?.Invoke() ?? "SolvaLio.Package_1";
    public string GetAppDisplayName() => "SolvaLio";
    /// <summary>
    /// Reports no optional packages, installed or deprecated.
    /// </summary>
    public IEnumerable<InstalledOptionalPackage> GetOptionalPackages() => [];
    public IEnumerable<InstalledOptionalPackage> GetDeprecatedOptionalPackages(IEnumerable<string> allSupportedOptionalPackageNames) => [];
}

internal sealed class FakeConfiguration(Dictionary<string, string> values) : IReadOnlyConfiguration, ITestConfiguration
{
    /// <summary>
    /// A missing key reads as null rather than throwing.
    /// </summary>
    public string? this[string key] => values.GetValueOrDefault(key);

    public bool TryReadValue<T>(string key, out T value)
    {
        // Stored text is converted with Convert.ChangeType, so "5" read as int gives 5; text that
        // cannot convert throws rather than returning false.
        value = values.TryGetValue(key, out var text) ? (T)Convert.ChangeType(text, typeof(T)) : default!;
        // A missing key returns false with the default value.
        return values.ContainsKey(key);
    }
}

internal sealed class FakeDownloader(AppInstaller appInstaller) : IAppInstallerDownloader
{
    /// <summary>
    /// Ignores the URI and the token and returns the same prepared installer on every call.
    /// </summary>
    public Task<AppInstaller> DownloadAsync(Uri appInstallerUri, CancellationToken cancellationToken) => Task.FromResult(appInstaller);
}

internal sealed class FakeUpdateManager : IPackageUpdateManager
{
    /// <summary>
    /// Whatever the versions, it reports a Failed result with reason Unknown.
    /// </summary>
    public UpdateResult TryUpdateStagingArea(Version currentVersion, Version stagedVersion, CancellationToken cancellationToken) => new(UpdateResultType.Failed, null!, default, UpdateFailedReason.Unknown);
}

internal sealed class FakeTime(DateTimeOffset now) : TimeProvider
{
    /// <summary>
    /// The clock is frozen at the given instant.
    /// </summary>
    public override DateTimeOffset GetUtcNow() => now;
}

internal sealed class FakeCriticalProcesses(params string[] running) : ICriticalProcesses
{
    /// <summary>
    /// The given names count as the running critical processes; none given means none are running.
    /// </summary>
    public IEnumerable<string> GetRunning() => running;
}

internal sealed class TestLog
{
    /// <summary>
    /// GetTempFileName creates an empty file, so Text reads an empty string before anything is
    /// logged.
    /// </summary>
    public string Path { get; } = System.IO.Path.GetTempFileName();

    /// <summary>
    /// Builds a new logger on each access that writes Debug and above into the same file the
    /// Telemetry logger writes to.
    /// </summary>
    public PackageUpdaterLogger Logger => new(new QuareFenLoggerAdapter(new LoggerFactory().CreateZLogger(b => b.SetMinimumLevel(LogLevel.Debug).SetRollingFileName(Path))), Telemetry);

    public ITelemetry Telemetry => new LoggerTelemetry(new QuareFenLoggerAdapter(new LoggerFactory().CreateZLogger(b => b.SetRollingFileName(Path))));

    /// <summary>
    /// Reads the whole file at the moment it is called, so tests read it after the call under test.
    /// </summary>
    public string Text => File.ReadAllText(Path);
}
