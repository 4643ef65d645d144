/*
 * Contract for updating the staging area from the current and staged versions.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IPackageUpdateManager
{
    UpdateResult TryUpdateStagingArea(Version currentVersion, Version stagedVersion, CancellationToken cancellationToken);
}
