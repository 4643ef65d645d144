/*
 * Holds the long-term-free-user promo thresholds and caps, filling in built-in defaults for any
 * value not supplied. For the three day thresholds a zero counts as missing, so 0 becomes 180, 280
 * or 365, and a zero threshold cannot be configured. The three caps are nullable and only null is
 * replaced, so an explicit 0 is kept.
 */
namespace PDFEditor.Apps.Common.TagManager.Configurations
{
    public class LongTermFreeUserPromoConfiguration
    {
        public LongTermFreeUserPromoConfiguration(bool isEnabled,
                                                  int daysSinceInstallThresholdOld,
                                                  int daysSinceInstallThresholdOlder,
                                                  int daysSinceInstallThresholdOldest,
                                                  int? maxViewsPerDay,
                                                  int? maxDaysShownPerMonth,
                                                  int? maxDaysShown)
        {
            IsEnabled = isEnabled;
            DaysSinceInstallThresholdOld = daysSinceInstallThresholdOld != default ? daysSinceInstallThresholdOld : 180;
            DaysSinceInstallThresholdOlder = daysSinceInstallThresholdOlder != default ? daysSinceInstallThresholdOlder : 280;
            DaysSinceInstallThresholdOldest = daysSinceInstallThresholdOldest != default ? daysSinceInstallThresholdOldest : 365;
            // With these defaults, GetState allows up to 2 views a day, on 3 days a month, for 200
            // days in all.
            MaxViewsPerDay = maxViewsPerDay ?? 2;
            MaxDaysShownPerMonth = maxDaysShownPerMonth ?? 3;
            MaxDaysShown = maxDaysShown ?? 200;
        }

        public bool IsEnabled { get; }
        public int DaysSinceInstallThresholdOld { get; }
        public int DaysSinceInstallThresholdOlder { get; }
        public int DaysSinceInstallThresholdOldest { get; }
        public int MaxViewsPerDay { get; }
        public int MaxDaysShownPerMonth { get; }
        public int MaxDaysShown { get; }
    }
}
