/*
 * The long-term-free-user promo state from the first start date, the display counters and
 * the tag manager's configuration.
 */
using OfficeSuite.Settings;
using PDFEditor.Apps.Common.Settings;
using PDFEditor.Apps.Common.TagManager;
using PDFEditor.Apps.Common.Utils;
using QuareFen.Windows;
using Xunit;

namespace PDFCommon.Tests
{
    /// <summary>
    /// Builds the promo state provider from a fake tag manager, a fake application mode and a
    /// registry file in a temporary folder. The registry's startup date lies a given number of days
    /// back. The state is read from counters kept in a shared settings file. The tests cover the
    /// day thresholds, the cases that give no promo, and how RegisterDisplay's counters cap further
    /// showings within a day and across months.
    /// </summary>
    public class LongTermFreeUserPromoStateTests
    {
        /// <summary>
        /// Sets only the enabling flag; any other key reads as absent.
        /// </summary>
        private static FakeTagManager EnabledTags()
        {
            var tags = new FakeTagManager();
            tags.Values["LongTermFreeUserPromoIsEnabled"] = true;
            return tags;
        }

        /// <summary>
        /// The extra hour puts the start safely past whole days, so passing 180 means at least 180
        /// full days since install.
        /// </summary>
        private static LongTermFreeUserPromoStateProvider CreateProvider(TempFolder folder, FakeTagManager tags, int daysSinceInstall, bool nonConverting = true)
        {
            return new LongTermFreeUserPromoStateProvider(
                new PdfExtraTagManagerConfigProviderCommon(tags.Factory, new FakeDispatcher()),
                new FakeApplicationMode(nonConverting),
                new QuarefenRegistries(folder.RegistryWithStartupDate(DateTime.UtcNow.AddDays(-daysSinceInstall).AddHours(-1))));
        }

        /// <summary>
        /// These are the thresholds: 179 days gives no promo, 180 starts old, 280 gives older and
        /// 365 gives oldest.
        /// </summary>
        [Theory]
        [InlineData(179, LongTermFreeUserPromoState.noPromo)]
        [InlineData(180, LongTermFreeUserPromoState.old)]
        [InlineData(280, LongTermFreeUserPromoState.older)]
        [InlineData(365, LongTermFreeUserPromoState.oldest)]
        public void TheStateFollowsTheDaysSinceInstall(int daysSinceInstall, LongTermFreeUserPromoState expected)
        {
            using var folder = new TempFolder();
            var repository = new SharedSettingsRepository(folder.File("shared.json"));

            // The counters come from a settings file never written to, so no display has been
            // registered.
            var state = CreateProvider(folder, EnabledTags(), daysSinceInstall).GetState(repository.Read<ILongTermFreeUserPromoSettings>());

            Assert.Equal(expected, state);
        }

        [Fact]
        public void PaidUsersUnknownStartsAndADisabledPromoGetNoPromo()
        {
            using var folder = new TempFolder();
            var settings = new SharedSettingsRepository(folder.File("shared.json")).Read<ILongTermFreeUserPromoSettings>();
            var noStartDate = new LongTermFreeUserPromoStateProvider(
                new PdfExtraTagManagerConfigProviderCommon(EnabledTags().Factory, new FakeDispatcher()),
                new FakeApplicationMode(true),
                new QuarefenRegistries(folder.File("missing.json")));

            // At 400 days there are still three ways to get no promo: a converting user, no
            // registry file to date from, and a tag manager without the enabling flag.
            Assert.Equal(LongTermFreeUserPromoState.noPromo, CreateProvider(folder, EnabledTags(), 400, nonConverting: false).GetState(settings));
            Assert.Equal(LongTermFreeUserPromoState.noPromo, noStartDate.GetState(settings));
            Assert.Equal(LongTermFreeUserPromoState.noPromo, CreateProvider(folder, new FakeTagManager(), 400).GetState(settings));
        }

        [Fact]
        public void RegisteredDisplaysReachTheDailyCap()
        {
            using var folder = new TempFolder();
            var repository = new SharedSettingsRepository(folder.File("shared.json"));
            var provider = CreateProvider(folder, EnabledTags(), 200);

            // One registered display still leaves the promo in the old state.
            repository.ReadWriteAtomic((ILongTermFreeUserPromoSettings settings) => LongTermFreeUserPromoStateProvider.RegisterDisplay(settings));
            Assert.Equal(LongTermFreeUserPromoState.old, provider.GetState(repository.Read<ILongTermFreeUserPromoSettings>()));

            repository.ReadWriteAtomic((ILongTermFreeUserPromoSettings settings) => LongTermFreeUserPromoStateProvider.RegisterDisplay(settings));
            var counters = repository.Read<ILongTermFreeUserPromoSettings>();
            Assert.Equal(LongTermFreeUserPromoState.noPromo, provider.GetState(counters));
            // After the second display the daily cap is reached, with two views today, one day
            // this month and one day in total.
            Assert.Equal((2, 1, 1), (counters.ViewsToday, counters.DaysShownCurrentMonth, counters.TotalDaysShown));
        }

        [Fact]
        public void EarlierDaysCountOnlyTowardTheirCaps()
        {
            using var folder = new TempFolder();
            var repository = new SharedSettingsRepository(folder.File("shared.json"));
            var tags = EnabledTags();
            tags.Values["LongTermFreeUserPromoMaxDaysShown"] = 5;
            var provider = CreateProvider(folder, tags, 200);
            // The counters are dated a month back: two views that day, three days that month and
            // four days in all, against a total cap of five.
            repository.ReadWriteAtomic((ILongTermFreeUserPromoSettings settings) =>
            {
                settings.LastDisplayed = DateTime.UtcNow.AddMonths(-1);
                settings.ViewsToday = 2;
                settings.DaysShownCurrentMonth = 3;
                settings.TotalDaysShown = 4;
            });

            // Last month's views and days no longer cap today; the total still does.
            Assert.Equal(LongTermFreeUserPromoState.old, provider.GetState(repository.Read<ILongTermFreeUserPromoSettings>()));

            // The new display resets today's and this month's counts to 1 and lifts the total to
            // 5, the cap, so no promo follows.
            repository.ReadWriteAtomic((ILongTermFreeUserPromoSettings settings) => LongTermFreeUserPromoStateProvider.RegisterDisplay(settings));
            var counters = repository.Read<ILongTermFreeUserPromoSettings>();
            Assert.Equal((1, 1, 5), (counters.ViewsToday, counters.DaysShownCurrentMonth, counters.TotalDaysShown));
            Assert.Equal(LongTermFreeUserPromoState.noPromo, provider.GetState(counters));
        }
    }
}
