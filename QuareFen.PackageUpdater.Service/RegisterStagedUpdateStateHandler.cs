/*
 * Handles the state in which an update is staged and waiting to be registered: once the shutdown
 * guard allows it, the update is registered and the context moves on, and otherwise, at most once
 * per check interval, any newer update is re-staged and the result picks the next state.
 */
using QuareFen.Windows;

namespace QuareFen.PackageUpdater.Service;
internal class RegisterStagedUpdateStateHandler(TimeProvider timeProvider,IPackageContainerShutdownGuard packageContainerShutdownGuard, IApplicationRecoveryAndRestart applicationRecoveryAndRestart, IPackageUpdateRegistrar packageUpdateRegistrar, IPackageUpdaterLogger logger, IPackageUpdateManager packageUpdateManager, IAppCloseNotifier appCloseNotifier) : IRegisterStagedUpdateStateHandler
{
    /// <summary>
    /// Starts at MinValue so the first call that does not register goes straight to staging.
    /// </summary>
    private DateTimeOffset lastUpdateCheckTime = DateTimeOffset.MinValue;

    public void Handle(PackageUpdateContext context, CancellationToken cancellationToken)
    {
        bool packageUpdateRegistered = false;
        // Called on every pass, before the safe-shutdown check.
        appCloseNotifier.NotifyAppClose();

        if (packageContainerShutdownGuard.CanShutdownSafely(context.FirstShutdownAttemptDateTime))
        {
            // Called with a null command line and zero flags before registration, which forces
            // running app instances to close.
            applicationRecoveryAndRestart.RegisterApplicationRestartMode(null, IApplicationRecoveryAndRestart.RestartFlags.None);
            packageUpdateRegistered = packageUpdateRegistrar.TryRegisterPackageUpdate(cancellationToken);
            // Only a registration that went through moves the state on; a failed one stays here
            // to be tried again, and the re-staging block below can still set another state.
            if (packageUpdateRegistered)
            {
                context.SetUpdateRegisteredState();
            }
        }

        logger.LogDebug("ServiceState Status:RegisterStagedUpdate");

        if (lastUpdateCheckTime.Add(context.UpdateCheckInterval) < timeProvider.GetUtcNow() && !cancellationToken.IsCancellationRequested && !packageUpdateRegistered)
        {
            // Don't immediately retry the update. We wait until the update check time period passes to try again.
            lastUpdateCheckTime = timeProvider.GetUtcNow();
            UpdateResult updateResult = packageUpdateManager.TryUpdateStagingArea(context.CurrentVersion, context.StagedVersion, cancellationToken);
            
            if(updateResult.UpdateResultType == UpdateResultType.Success)
            {
                context.SetRegisterStagedUpdateState(updateResult.Version, updateResult.FirstAttemptToShutdownPackageContainerDateTime);
            }
            else if(updateResult.UpdateResultType == UpdateResultType.Failed && updateResult.UpdateFailedReason == UpdateFailedReason.DeprecatedOptionalPackagesAreFound)
            {
                context.SetUninstallDeprecatedOptionalPackagesState();
            }
        }
    }
}
