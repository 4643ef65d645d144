using System;

namespace QuareFen.PackageUpdater.Service;

/// <summary>
/// Outcome of a staging attempt, used by the checking step to choose its next state.
/// </summary>
internal record UpdateResult(
    UpdateResultType UpdateResultType,
    Version Version,
    DateTimeOffset FirstAttemptToShutdownPackageContainerDateTime,
    UpdateFailedReason UpdateFailedReason);

/*
 * Outcome kinds and failure reasons for an update attempt; Success and Unknown are the zero values
 * of their enums.
 */
public enum UpdateResultType
{
    Success,
    Failed
}

public enum UpdateFailedReason
{
    Unknown,
    UpdateStagingFailed,
    DeprecatedOptionalPackagesAreFound // Server returns packages for uninstall.
}
