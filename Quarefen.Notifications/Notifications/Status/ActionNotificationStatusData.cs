/*
 * The status of an action notification for one user: whether its action was taken, whether it was
 * dismissed, how often it was shown and when (UTC) it was last shown.
 */
using System;

namespace QuareFen.Notifications.Notifications.Status
{
    public class ActionNotificationStatusData
    {
        public ActionNotificationStatusData(bool actionExecuted, bool dismissed, int displayCount, DateTime lastDisplay)
        {
            ActionExecuted = actionExecuted;
            Dismissed = dismissed;
            DisplayCount = displayCount;
            LastDisplay = lastDisplay;
        }

        public bool ActionExecuted { get; set; }
        public bool Dismissed { get; set; }
        public int DisplayCount { get; set; }
        public DateTime LastDisplay { get; set; }
    }
}
