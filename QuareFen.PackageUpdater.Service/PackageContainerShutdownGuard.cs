/*
 * Decides whether the package container may be shut down to apply an update. Shutdown is allowed
 * when no critical process is running. It is also allowed when the staged update has waited longer
 * than two months since the first shutdown attempt, and a warning is logged in that case.
 */
using System;
using System.Linq;
using QuareFen.Packages;
using QuareFen.Windows.Diagnostics;

namespace QuareFen.PackageUpdater.Service;

internal class PackageContainerShutdownGuard : IPackageContainerShutdownGuard
{
    private readonly TimeProvider timeProvider;
    private readonly IPackageUpdaterLogger logger;
    private readonly ICriticalProcesses criticalProcesses;

    public PackageContainerShutdownGuard(TimeProvider timeProvider, IPackageUpdaterLogger logger,
        ICriticalProcesses criticalProcesses)
    {
        this.timeProvider = timeProvider;
        this.logger = logger;
        this.criticalProcesses = criticalProcesses;
    }

    public bool CanShutdownSafely(DateTimeOffset firstShutdownAttemptDateTime)
    {
        var isPackageUpdateStale = IsStagedUpdateStale(firstShutdownAttemptDateTime);
        if (isPackageUpdateStale)
        {
            logger.LogWarn("The staged update has not been installed for a significant period.");
        }

        // if we have a package update that has been finalized for a long time(around 2 mounth use force update.
        var criticalProcessesRunning = criticalProcesses.GetRunning();
        // The running processes are only logged here. They block shutdown only while the update is
        // not stale.
        var anyCriticalProcesses = criticalProcessesRunning.Any();
        if (anyCriticalProcesses)
        {
            logger.LogInfo("One or more critical processes are currently running.");

            foreach (var runningCriticalProcess in criticalProcessesRunning)
            {
                logger.LogDebug($"Process: {runningCriticalProcess}");
            }
        }

        // Stale with processes running gives true; not stale with processes running gives false;
        // no processes gives true either way.
        return isPackageUpdateStale || !anyCriticalProcesses;
    }

    private bool IsStagedUpdateStale(DateTimeOffset stagedUpdateDate)
    {
        // DateTimeOffset compares by UTC instant, so the offset on the stored date does not
        // matter. AddMonths counts calendar months, so an attempt two months and one day old is
        // stale.
        return this.timeProvider.GetUtcNow().AddMonths(-2) > stagedUpdateDate;
    }
}
