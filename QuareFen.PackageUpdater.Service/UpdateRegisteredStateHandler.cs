/*
 * Handles the registered-update state by doing nothing; Handle returns immediately.
 */
namespace QuareFen.PackageUpdater.Service;

internal class UpdateRegisteredStateHandler : IUpdateRegisteredStateHandler
{
    public void Handle(PackageUpdateContext context, CancellationToken cancellationToken)
    {
    }
}
