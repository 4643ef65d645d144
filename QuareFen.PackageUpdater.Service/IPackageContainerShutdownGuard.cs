/*
 * The uninstall handler passes the stored first-attempt time and stops when this returns false.
 */
namespace QuareFen.PackageUpdater.Service;

/// <summary>
/// Provides timeout control for the package container shut down operation.
/// </summary>
internal interface IPackageContainerShutdownGuard
{
    bool CanShutdownSafely(DateTimeOffset firstShutdownAttemptDateTime);
}
