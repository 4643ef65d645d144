namespace QuareFen.PackageUpdater.Service;

#pragma warning disable CA1040 // In this case the "Send" implies that notifications are being communicated or sent.

/// <summary>
/// Represents object that can send different types of notifications.
/// </summary>
public interface INotificationsSender
#pragma warning restore CA1040
{
    /// <summary>
    /// Sends notifications that package update has completed successfully.
    /// </summary>
    void SendPackageUpdateCompletedSuccessfully();
}
