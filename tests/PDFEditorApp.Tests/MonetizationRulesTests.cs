/*
 * The plain monetization rules of the editor: promo state, the tag-manager configuration,
 * and reader mode, over the real settings files and the tag-manager stand-in,
 * all under a temporary data folder.
 */
using System.IO;
using MSAppNS.AppMode;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.Settings;
using PDFEditor.Apps.Common.Utils;
using PDFEditorApp.InApps;
using PDFEditorApp.TagManager;
using PDFEditorApp.Utils;
using QuareFen.Core;
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.Windows;
using QuareFen.Windows.TagManager;
using Xunit;
using ITagManagerProxy = OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy;

namespace PDFEditorApp.Tests
{
    public class MonetizationRulesTests
    {
        private static readonly string Home = Path.Combine(Path.GetTempPath(), "monetization-" + Guid.NewGuid());

        static MonetizationRulesTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
        }

        [Fact]
        public void ConfigProvider_ServesRateUsCountsFromTags_AndDefaultsForAbsentOnes()
        {
            var configuration = Provider("{\"showAfterOpenedDocumentsCount\": 5}").GetRateUsConfiguration();

            Assert.Equal(5, configuration.ShowAfterOpenedDocumentsCount);
            Assert.Equal(3, configuration.ShowAfterConvertedDocumentsCount);
            Assert.Equal(30, configuration.ShowAfterOpenedDocumentInactivitySeconds);
        }

        [Fact]
        public void PromoAvailability_WinBackStateFollowsDaysSinceTheLastSubscriptionExpired()
        {
            var provider = Provider("{\"WinbackIsEnabled\": true, \"WinBackFreeTrialThresholdDays\": 7}");

            Assert.Equal(WinbackState.free, Promo(provider, ExpiredDaysAgo(2)).WinbackState);
            Assert.Equal(WinbackState.after, Promo(provider, ExpiredDaysAgo(10)).WinbackState);
            Assert.Equal(WinbackState.noPromo, Promo(Provider("{}"), ExpiredDaysAgo(2)).WinbackState);
        }

        [Fact]
        public void ReaderMode_ForcedForAFreeUser_IsNeverKeptForAPremiumOne()
        {
            var mode = new ApplicationMode();
            var manager = new ReaderModeStateManager(Provider("{\"ForcedReaderMode\": true}"), mode, new Dispatcher());

            manager.Initialize();
            Assert.True(ReaderModeStateManager.IsReader);

            mode.Update(new Purchase([ApplicationMode.PremiumFeature], false, [], []));
            Assert.False(ReaderModeStateManager.IsReader);
        }

        private static PdfExtraTagManagerConfigProvider Provider(string tags)
        {
            var folder = Path.Combine(Home, Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "TagManager.json"), tags);
            return new PdfExtraTagManagerConfigProvider(() => new Owned<ITagManagerProxy>(new TagManagerProxy(folder)), new Dispatcher());
        }

        private static ApplicationMode ExpiredDaysAgo(int days)
        {
            var mode = new ApplicationMode();
            mode.Update(new Purchase([], false, [], [new ExpiredSubscription(DateTimeOffset.UtcNow.AddDays(-days).ToUnixTimeSeconds(), false, 1, false)]));
            return mode;
        }

        private static PromoAvailability Promo(PdfExtraTagManagerConfigProvider provider, ApplicationMode mode) =>
            new(provider, mode, new Dispatcher(), new SharedSettingsRepository(Path.Combine(Home, Guid.NewGuid() + ".json")),
                new LongTermFreeUserPromoStateProvider(provider, mode, new QuarefenRegistries(Path.Combine(Home, "registry.json"))),
                new LoyaltyPromoStateManager(provider, mode), new MSConnectService(mode), new DateTimeProvider());

        private sealed class Dispatcher : IDispatcher
        {
        }
    }
}
