/*
 * A notification the notifier can put on screen.
 */
namespace Quarefen.Notifications.Notifications
{
    public abstract class Notification
    {
        public abstract void Show();
    }
}
