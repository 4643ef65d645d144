/*
 * Outcome kinds and failure reasons for an update attempt; Success and Unknown are the zero values
 * of their enums.
 */
namespace QuareFen.PackageUpdater.Service;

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
