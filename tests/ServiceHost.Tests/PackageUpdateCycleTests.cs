/*
 * The package updater inside the running host against a feed on 127.0.0.1: finalize (also when
 * the feed can't be read), check and stage, register (which ends the process, as a forced shutdown does), remove deprecated optional
 * packages, and the switch that turns updates off.
 */
namespace ServiceHost.Tests;

/// <summary>
/// Sharing the Host collection keeps these tests from running in parallel with the rules tests.
/// </summary>
[Collection("Host")]
public class PackageUpdateCycleTests
{
    [Fact]
    public void NewerFeedIsStagedRegisteredAndFinalizedOnTheNextStart()
    {
        using var feed = new Feed();
        using var run = new HostRun { FeedUri = feed.Uri };
        feed.AddPackage("SolvaLio.Package", "1.1.0.0", dependencies: Feed.Dependency("QuareFen.Runtime", "14.0.0.0"));
        feed.AddPackage("SolvaLio.OptionalA", "1.1.0.0", optional: true);
        feed.AddPackage("QuareFen.Runtime", "14.0.0.0");
        // The optional package and the runtime are the "2 more package(s)" asserted below.
        feed.SetAppInstaller("1.1.0.0", feed.Entry("Package", "SolvaLio.OptionalA", "1.1.0.0"), feed.Entry("Package", "QuareFen.Runtime", "14.0.0.0"));
        run.Packages = new() { Current = HostRun.Package("SolvaLio.Package", "1.0.0.0", false, "SolvaLio.OptionalA"), Installed = [HostRun.Package("SolvaLio.OptionalA", "1.0.0.0", true)] };

        // The first run stages and registers the update, and registering ends the process, so the
        // test waits for exit instead of terminating it.
        HostRun.WaitForExit(run.Start());

        Assert.Contains("Staged SolvaLio.Package 1.1.0.0 with 2 more package(s)", run.WindowsLog);
        Assert.Equal("1.1.0.0", run.Packages.Current!.Version);
        Assert.Contains(run.Packages.Installed, p => p.Name == "QuareFen.Runtime");
        Assert.Contains("\"LastKnownVersion\":\"1.0.0.0\"", run.UpdateRepository);
        Assert.Contains("LastStagedVersionDate", run.UpdateRepository);

        // The second start sees the new version, launches the app, shows the toast and finalizes.
        var host = run.Start();
        HostRun.WaitFor(() => run.WindowsLog.Contains("Toast shown"), "the update toast");
        HostRun.Terminate(host);
        HostRun.WaitForExit(host);

        Assert.Contains("Launched solvalio:", run.WindowsLog);
        Assert.Contains("New update available.", run.WindowsLog);
        // Finalizing leaves only the new last known version and drops the staged date.
        Assert.Equal("{\"LastKnownVersion\":\"1.1.0.0\"}", run.UpdateRepository);
    }

    [Fact]
    public void AnUpdateIsFinalizedWhenTheFeedCannotBeReadAfterAnUninstall()
    {
        using var feed = new Feed();
        using var run = new HostRun { FeedUri = feed.Uri };
        // The Version attribute is not a version, so the feed cannot be parsed.
        feed.SetAppInstaller("unreadable");
        run.Packages = new() { Current = HostRun.Package("SolvaLio.Package", "1.0.0.0") };
        Directory.CreateDirectory(run.ProductDirectory);
        File.WriteAllText(Path.Combine(run.ProductDirectory, "PackageUpdates.json"), "{\"FirstUninstallAttemptDate\":\"2026-12-01T00:00:00+00:00\",\"LastKnownVersion\":\"0.9.0.0\"}");

        var host = run.Start();
        HostRun.WaitFor(() => run.WindowsLog.Contains("Toast shown"), "the update toast");
        HostRun.Terminate(host);
        HostRun.WaitForExit(host);

        Assert.Contains("Package has been updated from 0.9.0.0 to 1.0.0.0", run.Log("PackageUpdaterService"));
    }

    [Fact]
    public void InstalledOptionalPackageTheFeedNoLongerListsIsRemoved()
    {
        using var feed = new Feed();
        using var run = new HostRun { FeedUri = feed.Uri };
        feed.AddPackage("SolvaLio.Package", "1.1.0.0");
        feed.SetAppInstaller("1.1.0.0");
        // The installed optional package is not in the feed, which lists no optional packages, so
        // it is deprecated.
        run.Packages = new() { Current = HostRun.Package("SolvaLio.Package", "1.0.0.0", false, "SolvaLio.Old"), Installed = [HostRun.Package("SolvaLio.Old", "1.0.0.0", true)] };

        // The first run removes the deprecated package and then exits on its own.
        HostRun.WaitForExit(run.Start());

        Assert.Contains("Removed optional packages SolvaLio.Old_", run.WindowsLog);
        Assert.DoesNotContain(run.Packages.Installed, p => p.Name == "SolvaLio.Old");

        // The next start sees the uninstall through, then checks again and takes the update.
        HostRun.WaitForExit(run.Start());
        // This start records the completed uninstall before it checks the feed and takes version
        // 1.1.0.0.
        Assert.Contains("Uninstall of deprecated optional packages completed succesfully", run.Log("PackageUpdaterService"));
        Assert.Equal("1.1.0.0", run.Packages.Current!.Version);
    }

    [Fact]
    public void UnreachableFeedIsLoggedAndTheLoopGoesOn()
    {
        // No feed is set, so checks go to the default port, where nothing answers.
        using var run = new HostRun();
        run.Packages = new() { Current = HostRun.Package("SolvaLio.Package", "1.0.0.0") };

        var host = run.Start();
        // Splitting on the marker gives one piece more than its count, so more than 2 pieces means
        // at least two passes; two markers give 3 pieces.
        HostRun.WaitFor(() => run.Log("PackageUpdaterService").Split("Mutex Released").Length > 2, "two passes");
        HostRun.Terminate(host);
        HostRun.WaitForExit(host);

        Assert.Contains("SocketException occurred", run.Log("PackageUpdaterService"));
        // SIGTERM cancels the check loop, and the cancellation is logged before exit.
        Assert.Contains("Update check loop has been canceled and is now terminating.", run.Log("PackageUpdaterService"));
    }

    [Fact]
    public void AppxDisableUpdatesInTheTestConfigurationSwitchesUpdatesOff()
    {
        using var run = new HostRun();
        run.Packages = new() { Current = HostRun.Package("SolvaLio.Package", "1.0.0.0") };
        Directory.CreateDirectory(run.ProductDirectory);
        // The test configuration file sits in the product folder and sets AppxDisableUpdates to
        // true.
        File.WriteAllText(Path.Combine(run.ProductDirectory, "TestConfiguration.xml"), "<TestConfiguration><AppxDisableUpdates>true</AppxDisableUpdates></TestConfiguration>");

        var host = run.Start();
        HostRun.WaitFor(() => run.Log("PackageUpdaterService").Contains("Updates are disabled due to AppxDisableUpdates configuration"), "updates to be off");
        HostRun.Terminate(host);
        HostRun.WaitForExit(host);

        // With updates off, no check is started at all.
        Assert.DoesNotContain("Checking for updates", run.Log("PackageUpdaterService"));
    }
}
