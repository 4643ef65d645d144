/*
 * Contract for registering a staged update; the bool reports the outcome.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IPackageUpdateRegistrar
{
    bool TryRegisterPackageUpdate(CancellationToken cancellationToken);
}
