/*
 * Decides whether, and at which of three levels, to show the long-term-free-user promo. It uses
 * the install date from the registry, the configuration from configProvider and per-user counters,
 * and RegisterDisplay updates those counters after each display.
 */
using MSAppNS.AppMode;
using MSAppNS.Utils;
using PDFEditor.Apps.Common.Settings;
using PDFEditor.Apps.Common.TagManager.Configurations;
using QuareFen.Windows;
using System;

namespace PDFEditor.Apps.Common.Utils
{
    public class LongTermFreeUserPromoStateProvider
    {
        private readonly ILongTermFreeUserPromoConfigProvider configProvider;
        private readonly IApplicationMode applicationMode;
        private readonly QuarefenRegistries quarefenRegistries;

        public LongTermFreeUserPromoStateProvider(ILongTermFreeUserPromoConfigProvider configProvider, IApplicationMode applicationMode, QuarefenRegistries quarefenRegistries)
        {
            this.configProvider = configProvider;
            this.applicationMode = applicationMode;
            this.quarefenRegistries = quarefenRegistries;
        }

        public LongTermFreeUserPromoState GetState(ILongTermFreeUserPromoSettings settings)
        {
            // Non-converting users with a readable startup date go on to the checks below; anyone
            // else, or a missing date, gets noPromo.
            if (!this.applicationMode.IsNonConvertingUser()
                || !this.quarefenRegistries.TryReadStartupDate(out DateTime startupDate))
            {
                return LongTermFreeUserPromoState.noPromo;
            }

            var now = DateTime.UtcNow;
            // TimeSpan.Days truncates, so 179 days and 23 hours counts as 179, which is below the
            // default threshold of 180.
            var daysSinceInstall = (now - startupDate).Days;
            var ltfConfiguration = this.configProvider.GetLongTermFreeUserPromoConfig();
            var isToday = settings.LastDisplayed.Date == now.Date;
            // A display earlier today is capped per day only. The monthly cap applies when the
            // last display was on an earlier day of this month, and a last display in an earlier
            // month lifts both the daily and monthly caps.
            var isThisMonth = !isToday && settings.LastDisplayed.Month == now.Month && settings.LastDisplayed.Year == now.Year;

            if (!ltfConfiguration.IsEnabled
                || daysSinceInstall < ltfConfiguration.DaysSinceInstallThresholdOld
                || settings.TotalDaysShown >= ltfConfiguration.MaxDaysShown
                || (isToday && settings.ViewsToday >= ltfConfiguration.MaxViewsPerDay)
                || (isThisMonth && settings.DaysShownCurrentMonth >= ltfConfiguration.MaxDaysShownPerMonth))
            {
                return LongTermFreeUserPromoState.noPromo;
            }

            // Thresholds are checked from the highest down; with the defaults, 200 days gives old,
            // 300 gives older and 400 gives oldest.
            if (daysSinceInstall >= ltfConfiguration.DaysSinceInstallThresholdOldest)
            {
                return LongTermFreeUserPromoState.oldest;
            }

            return daysSinceInstall >= ltfConfiguration.DaysSinceInstallThresholdOlder
                ? LongTermFreeUserPromoState.older
                : LongTermFreeUserPromoState.old;
        }

        /// <summary>
        /// Counts a display of the promo now into the counters GetState caps: the first view of a
        /// day adds a day shown this month (restarting at a new month) and in all.
        /// </summary>
        public static void RegisterDisplay(ILongTermFreeUserPromoSettings settings)
        {
            var now = DateTime.UtcNow;
            if (settings.LastDisplayed.Date == now.Date)
            {
                settings.ViewsToday++;
            }
            else
            {
                var isThisMonth = settings.LastDisplayed.Month == now.Month && settings.LastDisplayed.Year == now.Year;
                settings.ViewsToday = 1;
                settings.DaysShownCurrentMonth = isThisMonth ? settings.DaysShownCurrentMonth + 1 : 1;
                settings.TotalDaysShown++;
            }

            // Written last, because both branches above compare against the previous
            // LastDisplayed.
            settings.LastDisplayed = now;
        }
    }
}
