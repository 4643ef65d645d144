/*
 * The rules the update cycle rests on: which dependency packages are still needed, which feed
 * version counts as an update, which feed is valid, when the package may be shut down, how often
 * to check, that a failed registration or a failing service is not taken for success, that a
 * failed registration is tried again, and that a cancelled staging stops.
 */
using QuareFen.Packages;
using QuareFen.PackageUpdater.Service;
using QuareFen.Services.FaultHandling;
using QuareFen.Windows;

namespace ServiceHost.Tests;

/// <summary>
/// Sharing the Host collection keeps these tests from running in parallel with the host cycle
/// tests.
/// </summary>
[Collection("Host")]
public class PackageUpdaterRulesTests
{
    /// <summary>
    /// The default name and publisher match FakeAppInfo, so overriding either one alone makes the
    /// feed mismatch.
    /// </summary>
    private static AppInstaller Release(string version, string name = "SolvaLio.Package", string publisher = Feed.Publisher) =>
        new() { Version = Version.Parse(version), MainPackage = new() { Name = name, Publisher = publisher, Uri = new Uri("http://127.0.0.1:9/main.msix") } };

    [Fact]
    public void DependencyPackagesKeepsTheHighestMinVersionSkipsInstalledOnesAndReportsThoseTheFeedLacks()
    {
        using var feed = new Feed();
        using var run = new HostRun();
        // Points this process's data folder at run.Home, where the Packages setter below writes
        // the installed state.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", run.Home);
        run.Packages = new() { Installed = [HostRun.Package("QuareFen.A", "1.3.0.0"), HostRun.Package("QuareFen.B", "2.0.0.0")] };
        // The main package needs A at least 1.2 and B at least 1.0.
        feed.AddPackage("SolvaLio.Package", "1.1.0.0", dependencies: Feed.Dependency("QuareFen.A", "1.2.0.0") + Feed.Dependency("QuareFen.B", "1.0.0.0"));
        // The optional package needs A at least 1.4 and C; the highest minimum for A, 1.4, is
        // above the installed 1.3, so A is needed, while B 2.0 already meets its 1.0.
        feed.AddPackage("SolvaLio.OptionalA", "1.1.0.0", dependencies: Feed.Dependency("QuareFen.A", "1.4.0.0") + Feed.Dependency("QuareFen.C", "1.0.0.0"));
        // The feed lists A for another architecture first, under another file.
        feed.SetAppInstaller("1.1.0.0", feed.Entry("Package", "SolvaLio.OptionalA", "1.1.0.0"),
            feed.Entry("Package", "QuareFen.A", "1.4.0.0", "arm").Replace(".msix", ".arm.msix") + feed.Entry("Package", "QuareFen.A", "1.4.0.0") + feed.Entry("Package", "QuareFen.B", "2.0.0.0"));
        // The real downloader reads the feed over HTTP, and .Result blocks until it has done so.
        var installer = new AppInstallerDownloader().DownloadAsync(new Uri(feed.Uri + "SolvaLio.appinstaller"), default).Result;
        var dependencyPackages = new DependencyPackages(new TestLog().Logger);
        var missing = new List<string>();
        dependencyPackages.OnDependencyPackageMissingFromAppInstaller += (_, e) => missing.Add(e.Name);

        var uris = dependencyPackages.GetUrisOfDependencyPackagesNeedToInstallAsync(installer, default).Result;

        // Only the x64 file for A is returned, not the arm one listed first, and B, which is
        // already installed, is left out.
        Assert.Equal([new Uri(feed.Uri + "QuareFen.A.msix")], uris);
        // C is needed but the feed has no entry for it, so it is reported missing.
        Assert.Equal(["QuareFen.C"], missing);
    }

    [Fact]
    public void DependencyPackagesFallsBackToEveryFeedEntryForThisArchitectureOnAnError()
    {
        using var feed = new Feed();
        // The feed serves no package files, so reading any package manifest gets a 404.
        feed.SetAppInstaller("1.1.0.0", dependencies: feed.Entry("Package", "QuareFen.A", "1.0.0.0", "x64") + feed.Entry("Package", "QuareFen.N", "1.0.0.0", "neutral") + feed.Entry("Package", "QuareFen.Arm", "1.0.0.0", "arm"));
        var installer = new AppInstallerDownloader().DownloadAsync(new Uri(feed.Uri + "SolvaLio.appinstaller"), default).Result;
        var dependencyPackages = new DependencyPackages(new TestLog().Logger);
        Exception? error = null;
        dependencyPackages.OnGetDependencyPackagesError += (_, e) => error = e;

        var uris = dependencyPackages.GetUrisOfDependencyPackagesNeedToInstallAsync(installer, default).Result;

        Assert.IsType<HttpRequestException>(error);
        // The fallback keeps the x64 and neutral entries, in feed order, and drops the arm one.
        Assert.Equal([new Uri(feed.Uri + "QuareFen.A.msix"), new Uri(feed.Uri + "QuareFen.N.msix")], uris);
    }

    [Fact]
    public void OnlyAFeedNewerThanTheRunningAndTheStagedVersionIsAnUpdate()
    {
        var log = new TestLog();
        // The local function builds a downloader whose feed always reports the given version.
        UpdateDownloader Downloader(string version) => new(new UpdateUriProvider(new FakeConfiguration(new() { ["UpdateSettings:UpdateUri"] = "http://127.0.0.1:9/" })), log.Logger, new FakeAppInfo(),
            new FakeDownloader(Release(version)), new PackageUpdateValidator(new FakeAppInfo(), log.Logger), new FakeConfiguration(new() { ["UpdateSettings:ApplicationName"] = "SolvaLio" }));

        // 1.0 equals the running 1.0, so it is no update; new Version() is 0.0, so the staged
        // version never blocks.
        Assert.Null(Downloader("1.0").CheckForPackageUpdate(new Version(1, 0), new Version(), default));
        Assert.NotNull(Downloader("1.1").CheckForPackageUpdate(new Version(1, 0), new Version(), default));
        // 1.1 is newer than the running 1.0 but equals the staged 1.1, so it is no update.
        Assert.Null(Downloader("1.1").CheckForPackageUpdate(new Version(1, 0), new Version(1, 1), default));
    }

    [Fact]
    public void AFeedForAnotherPackageNameOrPublisherIsInvalid()
    {
        var log = new TestLog();
        var validator = new PackageUpdateValidator(new FakeAppInfo(), log.Logger);

        Assert.True(validator.ValidatePackageUpdate(Release("1.1")));
        Assert.False(validator.ValidatePackageUpdate(Release("1.1", name: "Other.Package")));
        // A feed that uses MainBundle is checked too; here its publisher differs.
        Assert.False(validator.ValidatePackageUpdate(new AppInstaller { Version = new(1, 1), MainBundle = Release("1.1", publisher: "CN=Other").MainPackage }));
        // Each mismatch is written to the log.
        Assert.Contains("does not match", log.Text);
    }

    [Fact]
    public void ThePackageMayShutDownWhenNoCriticalProcessRunsOrTheUpdateWaitedTwoMonths()
    {
        var now = new DateTimeOffset(2026, 12, 18, 0, 0, 0, TimeSpan.Zero);
        PackageContainerShutdownGuard Guard(params string[] running) => new(new FakeTime(now), new TestLog().Logger, new FakeCriticalProcesses(running));

        // With no critical process running, shutdown is allowed even for an update staged just
        // now.
        Assert.True(Guard().CanShutdownSafely(now));
        // Exactly two months of waiting is not enough while a critical process runs; one more day,
        // in the next line, allows shutdown.
        Assert.False(Guard("SolvaLio").CanShutdownSafely(now.AddMonths(-2)));
        Assert.True(Guard("SolvaLio").CanShutdownSafely(now.AddMonths(-2).AddDays(-1)));
    }

    [Fact]
    public void TheTestConfigurationIntervalWinsAndAnyIntervalIsAtLeastOneMinute()
    {
        // The settings ask for a 0-minute interval.
        var settings = new FakeConfiguration(new() { ["UpdateSettings:CheckForUpdateInMinutes"] = "0" });

        // The test configuration's 5 minutes overrides the settings' 0.
        Assert.Equal(TimeSpan.FromMinutes(5), new CheckForPackageUpdateIntervalProvider(settings, new FakeConfiguration(new() { ["CheckForUpdateInMinutes"] = "5" })).GetCheckForPackageUpdateInterval());
        // Without a test configuration, the 0 from the settings is raised to one minute.
        Assert.Equal(TimeSpan.FromMinutes(1), new CheckForPackageUpdateIntervalProvider(settings, new FakeConfiguration([])).GetCheckForPackageUpdateInterval());
    }

    [Fact]
    public void ARegistrationThatThrowsOrIsCancelledIsNoSuccess()
    {
        using var run = new HostRun();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", run.Home);
        var log = new TestLog();
        // Reading the family name throws, and registration returns false instead of passing the
        // exception on.
        var registrar = new PackageUpdateRegistrar(log.Logger, new FakeAppInfo(() => throw new InvalidOperationException("no package")), log.Telemetry);

        Assert.False(registrar.TryRegisterPackageUpdate(default));
        using var cancellation = new CancellationTokenSource();
        // The delegate cancels the token while registration runs, then sleeps 300 ms before
        // returning a name.
        var cancelledRegistrar = new PackageUpdateRegistrar(log.Logger, new FakeAppInfo(() => { cancellation.Cancel(); Thread.Sleep(300); return "SolvaLio.Package_1"; }), log.Telemetry);
        Assert.False(cancelledRegistrar.TryRegisterPackageUpdate(cancellation.Token));
    }

    [Fact]
    public void AFailedRegistrationStaysToBeTriedAgain()
    {
        using var run = new HostRun();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", run.Home);
        var log = new TestLog();
        var now = new DateTimeOffset(2026, 12, 18, 0, 0, 0, TimeSpan.Zero);
        // The clock is fixed and no critical process runs, so shutdown is allowed and registration
        // itself decides the outcome.
        var handler = new RegisterStagedUpdateStateHandler(new FakeTime(now), new PackageContainerShutdownGuard(new FakeTime(now), log.Logger, new FakeCriticalProcesses()), new ApplicationRecoveryAndRestart(),
            new PackageUpdateRegistrar(log.Logger, new FakeAppInfo(), log.Telemetry), log.Logger, new FakeUpdateManager(), new NullAppCloseNotifier());
        var context = new PackageUpdateContext(null!, null!, handler, null!, new CheckForPackageUpdateIntervalProvider(new FakeConfiguration([]), new FakeConfiguration([])), null!, new FakeAppInfo());
        // Puts the context into the register-staged state for version 1.1, staged now.
        context.SetRegisterStagedUpdateState(new Version(1, 1), now);

        context.Handle(default);
        // Split gives one piece more than the number of messages, so the minus one counts the
        // failures logged by the first pass.
        var failuresAfterOnePass = log.Text.Split("PackageRegistration failed.").Length - 1;
        context.Handle(default);

        // The second pass logs as many failures again, so the state stayed at registration; one
        // failure per pass gives 2.
        Assert.Equal(2 * failuresAfterOnePass, log.Text.Split("PackageRegistration failed.").Length - 1);
    }

    [Fact]
    public void AStagingTheServiceCancelsIsStoppedAndIsNoSuccess()
    {
        using var feed = new Feed();
        using var run = new HostRun();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", run.Home);
        feed.AddPackage("SolvaLio.Package", "1.1.0.0");
        var log = new TestLog();

        // The token is cancelled before the call, so staging returns false.
        Assert.False(new UpdateStager(log.Logger, log.Telemetry).TryStagePackageUpdate(new Uri(feed.Uri + "SolvaLio.Package.msix"), [], [], new CancellationToken(true)));
        // The wait gives any staging still in progress time to log before the check.
        Thread.Sleep(1000);
        Assert.DoesNotContain("Staged", run.WindowsLog);
    }

    [Fact]
    public void AFailingServiceIsRetriedUntilTheLimit()
    {
        // With these arguments, the first two faults are handled and the third is refused.
        var handler = new ServiceFaultHandler(new TestLog().Logger, 0, 3);

        Assert.True(handler.TryHandleFault(default));
        Assert.True(handler.TryHandleFault(default));
        Assert.False(handler.TryHandleFault(default));
    }
}
