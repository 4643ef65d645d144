/*
 * Satisfies IAppCloseNotifier with a method that does nothing.
 */
namespace QuareFen.PackageUpdater.Service;

public class NullAppCloseNotifier : IAppCloseNotifier
{
    public void NotifyAppClose()
    {
    }
}
