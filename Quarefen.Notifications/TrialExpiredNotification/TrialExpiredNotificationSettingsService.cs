/*
 * Stores trial-expired notification status in shared settings as one JSON dictionary keyed by user
 * id, using source-generated System.Text.Json metadata. Saving reads, updates and rewrites that
 * dictionary inside one atomic read-write, so other users' entries are kept. Reading returns false
 * when nothing is stored or the JSON cannot be parsed.
 */
using MSAppNS.Settings;
using QuareFen.Notifications.Notifications.Status;
using QuareFen.Notifications.Serialization;
using QuareFen.Serialization;
using OfficeSuite.Settings;
using System.Collections.Generic;
using QuareFen.Configuration.LocalStorageSettings;

namespace QuareFen.Notifications.TrialExpiredNotification
{
    public class TrialExpiredNotificationSettingsService : TWCCNotificationStatusStorage<TrialExpiredNotificationData>
    {
        private readonly ISharedSettingsRepository settingsRepository;

        public TrialExpiredNotificationSettingsService(ISharedSettingsRepository settingsRepository)
        {
            this.settingsRepository = settingsRepository;
        }

        protected override void SaveNotificationData(string accountId, TrialExpiredNotificationData notificationData)
        {
            settingsRepository.ReadWriteAtomic((ITrialExpiredNotificationSettings settings) =>
            {
                Dictionary<string, TrialExpiredNotificationData> notificationDataDictionary = null;
                if (settings.NotificationData != null)
                {
                    try
                    {
                        notificationDataDictionary = ObjectSerializer.DeserializeFromJson(settings.NotificationData, JsonSourceGenerationContext.Default.DictionaryStringTrialExpiredNotificationData);
                    }
                    catch
                    {
                        // Invalid data in settings is replaced below
                    }
                }

                // Missing settings, invalid JSON and JSON that deserializes to null all start a
                // new empty dictionary.
                if (notificationDataDictionary == null)
                {
                    notificationDataDictionary = new Dictionary<string, TrialExpiredNotificationData>();
                }

                // The indexer replaces any earlier entry for this account, so each user keeps
                // exactly one record.
                notificationDataDictionary[accountId] = notificationData;
                settings.NotificationData = ObjectSerializer.SerializeToJson(notificationDataDictionary, JsonSourceGenerationContext.Default.DictionaryStringTrialExpiredNotificationData);
            });
        }

        protected override bool TryGetFromStorage(out Dictionary<string, TrialExpiredNotificationData> userToNotificationDataMapping)
        {
            userToNotificationDataMapping = null;
            // Reading uses plain read access; only saving goes through the atomic read-write.
            var settings = settingsRepository.Read<ITrialExpiredNotificationSettings>();

            if (settings.NotificationData != null)
            {
                try
                {
                    userToNotificationDataMapping = ObjectSerializer.DeserializeFromJson(settings.NotificationData, JsonSourceGenerationContext.Default.DictionaryStringTrialExpiredNotificationData);
                    // True is returned even if the JSON deserializes to null; the base class also
                    // checks the dictionary for null.
                    return true;
                }
                catch
                {
                    // In case of invalid data in settings do nothing
                }
            }

            return false;
        }
    }
}
