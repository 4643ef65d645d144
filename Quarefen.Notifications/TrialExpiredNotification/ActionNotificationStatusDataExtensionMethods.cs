/*
 * Treats a status as displayed once its display count is above zero.
 */
using QuareFen.Notifications.Notifications.Status;

namespace QuareFen.Notifications.TrialExpiredNotification
{
    public static class ActionNotificationStatusDataExtensionMethods
    {
        public static bool IsDisplayed(this ActionNotificationStatusData notificationData) => notificationData.DisplayCount > 0;
    }
}
