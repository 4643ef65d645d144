/*
 * Runs the background update loop until cancellation: each pass, unless updates are switched off
 * by test configuration, takes a cross-process mutex and lets the PackageUpdateContext handle its
 * current state, then waits before the next pass. The context is created once per run, so its
 * state and the check interval it exposes carry across passes. Errors from a pass are logged and
 * do not stop the loop.
 */
using QuareFen.Core;
using QuareFen.Packages;
using QuareFen.Services;

namespace QuareFen.PackageUpdater.Service;

internal class PackageUpdaterService(IPackageUpdaterLogger logger,
    IMutexFactory mutexFactory,
    Func<PackageUpdateContext> packageUpdateContext,
    TimeProvider timeProvider,
    IAppInfoProvider appInfoProvider,
    QuareFen.Configuration.ITestConfiguration testConfiguration) : IService
{
    private readonly IPackageUpdaterLogger logger = logger;
    private readonly IMutexFactory mutexFactory = mutexFactory;
    private readonly Func<PackageUpdateContext> packageUpdateContextFactory = packageUpdateContext;
    private readonly TimeProvider timeProvider = timeProvider;
    private readonly IAppInfoProvider appInfoProvider = appInfoProvider;
    private readonly QuareFen.Configuration.ITestConfiguration testConfiguration = testConfiguration;

    public void Dispose()
    {
        // Currently nothing to dispose.
    }

    public void Run(CancellationToken cancellationToken)
    {
        logger.LogInfo("Starting package update check loop.");

        var context = this.packageUpdateContextFactory();
        bool hasAlreadyWaited = false;

        // The Local\ prefix puts the mutex in the session namespace, and the family name in it
        // means only one updater per package family in a session handles the context at a time.
        using var mutex = mutexFactory.CreateCrossProcessSynchronizationMutex($"Local\\PackageUpdaterService_{appInfoProvider.GetAppFamilyName()}");
        while (!cancellationToken.IsCancellationRequested)
        {
            // A missing or unreadable setting counts as updates enabled.
            if (testConfiguration.TryReadValue<bool>("AppxDisableUpdates", out bool appxDisableUpdates) && appxDisableUpdates)
            {
                logger.LogInfo("Updates are disabled due to AppxDisableUpdates configuration");
            }
            else
            {
                bool mutexAcquired = false;

                try
                {
                    logger.LogInfo("Checking for updates...");
                    try
                    {
                        // The assignment records whether the mutex was taken, so the finally block
                        // releases it only after a successful wait.
                        if (mutexAcquired = mutex.WaitOne(cancellationToken))
                        {
                            logger.LogDebug("Mutex Acquired");
                            context.Handle(cancellationToken);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        this.logger.LogInfo("Check for updates was cancelled.");
                    }
                    catch (Exception ex)
                    {
                        this.logger.LogError("Encountered an error while executing IOperationHandler.", ex);
                    }
                    finally
                    {
                        if (mutexAcquired)
                        {
                            mutex.ReleaseMutex();
                            this.logger.LogDebug("Mutex Released");
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.logger.LogError("Encountered an error while checking for updates.", ex);
                }
            }

            if (!cancellationToken.IsCancellationRequested)
            {
                // The first pass only sets the flag, so two passes run back to back at startup and
                // every later pass is followed by a wait.
                if (hasAlreadyWaited)
                {
                    try
                    {
                        // The full check interval applies only while the context is checking for
                        // updates; in any other state the loop polls again after 5 seconds.
                        // Cancellation ends the delay early and the while condition then exits.
                        Task.Delay(context.IsCheckingForUpdates ? context.UpdateCheckInterval : TimeSpan.FromSeconds(5), timeProvider, cancellationToken).GetAwaiter().GetResult();
                    }
                    catch (OperationCanceledException)
                    {
                        this.logger.LogInfo("Scheduled wait was canceled. Preparing to shut down update check loop.");
                    }
                }

                hasAlreadyWaited = true;
            }
        }

        this.logger.LogInfo("Update check loop has been canceled and is now terminating.");
    }
}
