/*
 * A notification shown as a Windows toast: its details are built into toast content and handed to
 * the Windows toast manager.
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
            ToastNotificationManager.CreateToastNotifier().Show(new ToastNotificationCreator().Create(Details));
        }
    }
}
