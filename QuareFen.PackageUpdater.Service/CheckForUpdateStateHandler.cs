/*
 * Runs one step of the update state machine: it asks the update manager to refresh the staging
 * area from the context's current and staged versions, then picks the next state from the result.
 */
using System.Threading;

namespace QuareFen.PackageUpdater.Service;

class CheckForUpdateStateHandler : ICheckForUpdateStateHandler 
{
    private readonly IPackageUpdateManager packageUpdateManager;

    public CheckForUpdateStateHandler(IPackageUpdateManager packageUpdateManager)
    {
        this.packageUpdateManager = packageUpdateManager;
    }

    public void Handle(PackageUpdateContext context, CancellationToken cancellationToken)
    {
        var result = packageUpdateManager.TryUpdateStagingArea(context.CurrentVersion, context.StagedVersion,
            cancellationToken);

        // A successful staging moves to registering the staged update. A failure caused by deprecated
        // optional packages moves to uninstalling them. Any other outcome leaves the checking
        // state in place, so the next Handle call checks again.
        if (result.UpdateResultType == UpdateResultType.Success)
        {
            context.SetRegisterStagedUpdateState(result.Version, result.FirstAttemptToShutdownPackageContainerDateTime);
        }
        else if (result.UpdateResultType == UpdateResultType.Failed &&
                 result.UpdateFailedReason == UpdateFailedReason.DeprecatedOptionalPackagesAreFound)
        {
            context.SetUninstallDeprecatedOptionalPackagesState();
        }
    }
}
