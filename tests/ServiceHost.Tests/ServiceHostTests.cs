/*
 * The service host's jobs, run through its start command: single instance, every service on its
 * own worker with its own log, retries of a failing service, and shutdown by SIGTERM or by
 * message 4 from another process.
 */
using System.IO.Pipes;

namespace ServiceHost.Tests;

[Collection("Host")]
public class ServiceHostTests
{
    private const string Started = "ServiceHost started.";
    private const string Stopped = "All services have been successfully stopped.";

    [Fact]
    public void StartRunsEveryServiceOnItsOwnWorkerAndASecondStartExits()
    {
        using var run = new HostRun();
        var host = run.Start();
        HostRun.WaitFor(() => run.Log("ServiceHost").Contains(Started), "the host to start");

        var second = run.Start();
        HostRun.WaitForExit(second, 10);

        // No package is installed, so the package updater's run throws and is retried.
        HostRun.WaitFor(() => run.Log("ServiceHost").Contains("Attempt to restart the failed service. FailedRunAttempts:1"), "a retry");
        HostRun.Terminate(host);
        HostRun.WaitForExit(host);

        var log = run.Log("ServiceHost");
        Assert.Single(log.Split(Environment.NewLine), line => line.Contains("ServiceHost starting..."));
        foreach (var service in new[] { "DockedModulesRolloutService", "MicrosoftOfficeAddinRemovalService", "PackageUpdaterService", "Windows10PackageShortcutsPolyfillService" })
        {
            Assert.Contains($"[{service}] Starting worker thread", log);
            Assert.Contains($"[{service}] Stop method completed successfully", log);
            Assert.NotEmpty(run.Log(service));
        }

        // NullService, in place of the add-in removal off MSIX, blocked until its token was cancelled.
        Assert.Contains("NullService Run method cancellationToken was cancelled", run.Log("MicrosoftOfficeAddinRemovalService"));
        Assert.EndsWith(Stopped, log.TrimEnd());
    }

    [Fact]
    public void MessageFourFromAnotherProcessStopsTheHost()
    {
        using var run = new HostRun();
        var host = run.Start();
        HostRun.WaitFor(() => run.Log("ServiceHost").Contains(Started), "the host to start");

        // What another process sends: the message's id, a line on the broadcaster's pipe.
        using (var pipe = new NamedPipeClientStream(".", "QuareFen.CrossProcessData", PipeDirection.Out))
        {
            pipe.Connect(5000);
            using var writer = new StreamWriter(pipe);
            writer.WriteLine(4);
        }

        HostRun.WaitForExit(host);
        Assert.Contains("NullService Run method completed", run.Log("MicrosoftOfficeAddinRemovalService"));
        Assert.EndsWith(Stopped, run.Log("ServiceHost").TrimEnd());
    }
}
