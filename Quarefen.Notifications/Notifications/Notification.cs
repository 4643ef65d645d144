/*
 * A notification the notifier can put on screen; Activated tells its listeners the arguments of
 * what the user clicked in it.
 */
using System;
using Quarefen.Notifications.Notifications.Activator;

namespace Quarefen.Notifications.Notifications
{
    public abstract class Notification
    {
        public event EventHandler<NotificationActivatedArgs> Activated;

        public abstract void Show();

        protected void OnActivated(string invokedArgs) => Activated?.Invoke(this, new NotificationActivatedArgs(invokedArgs));
    }
}
