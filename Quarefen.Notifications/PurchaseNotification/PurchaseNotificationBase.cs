/*
 * Base of the abandoned-purchase popup: an action notification whose upgrade button takes the user
 * back to buying and whose close button dismisses it.
 */
using QuareFen.Notifications;

namespace Quarefen.Notifications.PurchaseNotification
{
    public class PurchaseNotificationBase : ActionNotification
    {
    }
}
