namespace QuareFen.PackageUpdater.Service;

#pragma warning disable CA1040 // In this instance, the Notify behavior is vague and meaningless without more context.

/// <summary>
/// Provides notifications related to application closing events.
/// </summary>
public interface IAppCloseNotifier
#pragma warning restore CA1040 // Avoid empty interfaces
{
    /// <summary>
    /// Notifies that the app is about to close.
    /// </summary>
    void NotifyAppClose();
}
