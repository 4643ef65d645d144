/*
 * Base for per-user action notification status storage. Each Save method loads the user's record,
 * changes one field and writes it back, while derived classes supply the raw dictionary read and
 * write. A null user id, missing storage or an unknown user yields a fresh default record. Saving
 * for a null or empty user id does nothing, so callers need not check the user first.
 */
using QuareFen.Notifications.Notifications.Status;
using System;
using System.Collections.Generic;

namespace QuareFen.Notifications.TrialExpiredNotification
{
    public abstract class TWCCNotificationStatusStorage<TData> where TData : ActionNotificationStatusData, new()
    {
        public void SaveDisplayed(string userId)
        {
            TData notificationData = GetNotificationDataCore(userId);
            // Example: a record with count 1 becomes count 2, with LastDisplay set to the current
            // UTC time.
            notificationData.DisplayCount++;
            notificationData.LastDisplay = DateTime.UtcNow;
            TrySaveNotificationData(userId, notificationData);
        }

        public void SaveDismissed(string userId)
        {
            TData notificationData = GetNotificationDataCore(userId);
            notificationData.Dismissed = true;
            TrySaveNotificationData(userId, notificationData);
        }

        public void SaveExecuted(string userId)
        {
            TData notificationData = GetNotificationDataCore(userId);
            notificationData.ActionExecuted = true;
            TrySaveNotificationData(userId, notificationData);
        }

        public TData GetNotificationData(string userId)
        {
            return GetNotificationDataCore(userId);
        }

        /// <summary>
        /// Each call reads storage again, so no record is cached between calls.
        /// </summary>
        private TData GetNotificationDataCore(string userId)
        {
            if (userId != null && TryGetFromStorage(out Dictionary<string, TData> users) && users != null && users.TryGetValue(userId, out TData userNotificationData))
            {
                return userNotificationData;
            }

            return new TData();
        }

        private bool TrySaveNotificationData(string userId, TData notificationData)
        {
            if (!string.IsNullOrEmpty(userId))
            {
                // Storage failures are swallowed and show only in the false return value, which
                // the Save methods ignore.
                try
                {
                    SaveNotificationData(userId, notificationData);
                    return true;
                }
                catch
                {
                    // In case of invalid user id (or exception thrown by the storage), do nothing
                }
            }

            return false;
        }

        protected abstract void SaveNotificationData(string accountId, TData notificationData);

        protected abstract bool TryGetFromStorage(out Dictionary<string, TData> userToNotificationDataMapping);
    }
}
