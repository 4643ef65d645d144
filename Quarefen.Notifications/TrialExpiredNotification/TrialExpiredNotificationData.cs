/*
 * Per-user status record for the trial-expired notification. The parameterless constructor gives a
 * never-shown state: not executed, not dismissed, zero displays and the default date. Storage
 * returns this state for unknown users, and the three-argument form leaves the action unexecuted.
 */
using QuareFen.Notifications.Notifications.Status;
using System;

namespace QuareFen.Notifications.TrialExpiredNotification
{
    public class TrialExpiredNotificationData : ActionNotificationStatusData
    {
        public TrialExpiredNotificationData() : base(false, false, 0, default(DateTime)) { }

        public TrialExpiredNotificationData(bool dismissed, int displayCount, DateTime lastDisplay)
            : base(false, dismissed, displayCount, lastDisplay) { }

        public TrialExpiredNotificationData(bool actionExecuted, bool dismissed, int displayCount, DateTime lastDisplay)
            : base(actionExecuted, dismissed, displayCount, lastDisplay) { }
    }
}
