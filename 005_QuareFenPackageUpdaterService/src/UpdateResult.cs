using System;

namespace QuareFen.PackageUpdater.Service;

/// <summary>
/// Outcome of a staging attempt, used by the checking step to choose its next state.
/// </summary>
internal record UpdateResult(
    UpdateResultType UpdateResultType,
    Version Version,
    DateTimeOffset FirstAttempToShutdownPackageContainerDateTime,
    UpdateFailedReason UpdateFailedReason);
