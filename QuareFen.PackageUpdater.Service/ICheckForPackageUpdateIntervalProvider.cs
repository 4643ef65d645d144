namespace QuareFen.PackageUpdater.Service;

#pragma warning disable CA1715 // This interface name is meaningful enough when spoken.

/// <summary>
/// Represents that this object provides interval of checking for package update.
/// </summary>
public interface ICheckForPackageUpdateIntervalProvider
#pragma warning restore CA1715
{
    /// <summary>
    /// Gets interval of checking for package update.
    /// </summary>
    /// <returns>Returns the interval.</returns>
    public TimeSpan GetCheckForPackageUpdateInterval();
}
