/*
 * A notification shown as a Windows toast: its details are built into toast content and handed to
 * the Windows toast manager; its activation is passed on to the notification's listeners.
 */
using Windows.UI.Notifications;

namespace Quarefen.Notifications.Notifications
{
    public class OfficeSuiteToastNotification : Notification
    {
        public OfficeSuiteToastNotification(ToastNotificationDetails details)
        {
            Details = details;
        }

        public ToastNotificationDetails Details { get; }

        public override void Show()
        {
            var toast = new ToastNotificationCreator().Create(Details);
            toast.Activated += (_, args) => OnActivated(((ToastActivatedEventArgs)args).Arguments);
            ToastNotificationManager.CreateToastNotifier().Show(toast);
        }
    }
}
