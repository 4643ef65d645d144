/*
 * Shutdown guard that always allows shutdown, whatever the attempt time or running processes.
 */
using System;

namespace QuareFen.PackageUpdater.Service;

internal class ForcePackageShutdownGuard : IPackageContainerShutdownGuard
{
    public bool CanShutdownSafely(DateTimeOffset firstShutdownAttemptDateTime)
    {
        return true;
    }
}
