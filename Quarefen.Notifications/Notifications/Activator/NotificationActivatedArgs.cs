/*
 * Carries the argument string delivered by a toast activation, as event data for activation
 * listeners.
 */
using System;

namespace Quarefen.Notifications.Notifications.Activator
{
    public class NotificationActivatedArgs : EventArgs
    {
        public NotificationActivatedArgs(string invokedArgs)
        {
            InvokedArgs = invokedArgs;
        }

        public string InvokedArgs { get; }
    }
}
