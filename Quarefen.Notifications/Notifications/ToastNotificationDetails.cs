/*
 * What a Windows toast shows beyond its title and text: an inline image, a logo in place of the
 * app icon, the arguments a tap on its body delivers, and its buttons.
 */
using System.Collections.Generic;

namespace Quarefen.Notifications.Notifications
{
    public class ToastNotificationDetails : NotificationDetails
    {
        public ToastNotificationDetails(string title, string content)
            : base(title, content)
        {
        }

        public string Image { get; set; }
        public string Logo { get; set; }
        public string NotificationTapArgs { get; set; }
        public IEnumerable<ToastAction> ToastActions { get; set; }
    }
}
