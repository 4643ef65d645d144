/*
 * Holds the promo notification settings; a zero counts as unset, so NotificationDelayDays 0
 * becomes 7 and NotificationFrequencyDays 0 becomes 5, and neither can be configured as zero.
 */
namespace PDFEditor.Apps.Common.TagManager.Configurations
{
    public class LongTermFreeUserPromoNotificationConfiguration
    {
        public LongTermFreeUserPromoNotificationConfiguration(bool isEnabled, int notificationDelayDays, int notificationFrequencyDays)
        {
            IsEnabled = isEnabled;
            NotificationDelayDays = notificationDelayDays != default ? notificationDelayDays : 7;
            NotificationFrequencyDays = notificationFrequencyDays != default ? notificationFrequencyDays : 5;
        }

        public bool IsEnabled { get; }
        public int NotificationDelayDays { get; }
        public int NotificationFrequencyDays { get; }
    }
}
