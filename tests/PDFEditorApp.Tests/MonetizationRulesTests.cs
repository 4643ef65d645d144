/*
 * The plain monetization rules of the editor: promo state and its data-layer push, the
 * tag-manager configuration, the offered plans, web cart messages and reader mode, over the real
 * settings files and the tag-manager stand-in, all under a temporary data folder.
 */
using System.IO;
using System.Windows.Input;
using MSAppNS.AppMode;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using MSAppNS.Utils.Analytics;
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
using Tests.Shared;
using Xunit;
using ITagManagerProxy = OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy;

namespace PDFEditorApp.Tests
{
    public class MonetizationRulesTests
    {
        /// <summary>
        /// A data folder unique to each run; Provider and Promo create their files under it.
        /// </summary>
        private static readonly string Home = Path.Combine(Path.GetTempPath(), "monetization-" + Guid.NewGuid());

        static MonetizationRulesTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
        }

        [Fact]
        public void ConfigProvider_ServesRateUsCountsFromTags_AndDefaultsForAbsentOnes()
        {
            // Only one tag is given; the other counts come from the defaults.
            var configuration = Provider("{\"showAfterOpenedDocumentsCount\": 5}").GetRateUsConfiguration();

            Assert.Equal(5, configuration.ShowAfterOpenedDocumentsCount);
            Assert.Equal(3, configuration.ShowAfterConvertedDocumentsCount);
            Assert.Equal(30, configuration.ShowAfterOpenedDocumentInactivitySeconds);
        }

        [Fact]
        public void PromoAvailability_WinBackStateFollowsDaysSinceTheLastSubscriptionExpired()
        {
            var provider = Provider("{\"WinbackIsEnabled\": true, \"WinBackFreeTrialThresholdDays\": 7}");

            // With a 7-day threshold, an expiry 2 days ago gives free and one 10 days ago gives
            // after; with no tags at all the state is noPromo.
            Assert.Equal(WinbackState.free, Promo(provider, ExpiredDaysAgo(2)).WinbackState);
            Assert.Equal(WinbackState.after, Promo(provider, ExpiredDaysAgo(10)).WinbackState);
            Assert.Equal(WinbackState.noPromo, Promo(Provider("{}"), ExpiredDaysAgo(2)).WinbackState);
        }

        [Fact]
        public void PromoAvailability_PushesTheWinBackStateIntoTheTagDataLayer()
        {
            // Receives every data-layer variable that the proxy is told to set.
            var dataLayer = new Dictionary<string, string>();
            var mode = ExpiredDaysAgo(2);

            // Only constructing the promo availability is enough to push the current state.
            Promo(Provider("{\"WinbackIsEnabled\": true, \"WinBackFreeTrialThresholdDays\": 7}", dataLayer), mode);
            Assert.Equal("free", dataLayer["winbackState"]);

            // A mode change alone pushes the new state, without another call on the promo.
            mode.Change(TestApplicationMode.Premium);
            Assert.Equal("noPromo", dataLayer["winbackState"]);
        }

        [Fact]
        public void InApps_Pricelist2026GoesBeforeFaceliftedPlans_WhichAddTeamsToTheClassicPlans()
        {
            const string teams = "mobistore.mobipdf-pro-teams.win.yearly.99.99.7d.trial";
            const string yearly = "mobistore.mobipdf-premium-windows.win.yearly.49.99.7d.trial";

            // With usePricelist2026 on, teams is offered and the 49.99 yearly plan is not;
            // facelifted alone offers both; with no tags only the yearly plan is offered.
            var pricelist = new WpfPdfExtraInAppsProvider(Provider("{\"usePricelist2026\": true, \"useFaceliftedMultiplePlansDialog\": true}")).InApps();
            var facelifted = new WpfPdfExtraInAppsProvider(Provider("{\"useFaceliftedMultiplePlansDialog\": true}")).InApps();
            var classic = new WpfPdfExtraInAppsProvider(Provider("{}")).InApps();

            Assert.Equal((true, false), (pricelist.Contains(teams), pricelist.Contains(yearly)));
            Assert.Equal((true, true), (facelifted.Contains(teams), facelifted.Contains(yearly)));
            Assert.Equal((false, true), (classic.Contains(teams), classic.Contains(yearly)));
        }

        [Fact]
        public void WebCart_OpensThePaywallForItsAction_ButNotForAnObjectWithoutUrl()
        {
            var upgrader = new Upgrader();
            var executor = new WebCartMessageExecutor(upgrader);

            // An object without a url key opens nothing, while the bare JSON string runs the same
            // action with the given source.
            executor.ExecuteMessage("{\"action\": \"openPaywall\"}", TriggeredBySource.Tips);
            Assert.Null(upgrader.Trigger);

            executor.ExecuteMessage("\"openPaywall\"", TriggeredBySource.Tips);
            Assert.Equal(TriggeredBySource.Tips, upgrader.Trigger);
        }

        [Fact]
        public void ReaderMode_ForcedForAFreeUser_IsNeverKeptForAPremiumOne()
        {
            var mode = new TestApplicationMode();
            var manager = new ReaderModeStateManager(Provider("{\"ForcedReaderMode\": true}"), mode, new Dispatcher());

            // With the forced tag and a free mode, Initialize turns reader mode on.
            manager.Initialize();
            Assert.True(ReaderModeStateManager.IsReader);

            // IsReader is static, so the mode change alone, with no further call, switches it off.
            mode.Change(TestApplicationMode.Premium);
            Assert.False(ReaderModeStateManager.IsReader);
        }

        /// <summary>
        /// Each call writes the tags JSON as TagManager.json in a new subfolder and builds a proxy
        /// over that folder, so no two providers share tag files.
        /// </summary>
        internal static PdfExtraTagManagerConfigProvider Provider(string tags, Dictionary<string, string> dataLayer = null)
        {
            var folder = Path.Combine(Home, Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "TagManager.json"), tags);
            // The factory builds a new recording proxy each time it is called; without a dataLayer
            // argument, writes go to a dictionary the caller never sees.
            return new PdfExtraTagManagerConfigProvider(() => new Owned<ITagManagerProxy>(new RecordingProxy(folder, dataLayer ?? new())), new Dispatcher());
        }

        /// <summary>
        /// A mode whose purchase holds one expired subscription, stamped as Unix seconds `days`
        /// days before now.
        /// </summary>
        private static TestApplicationMode ExpiredDaysAgo(int days) =>
            new() { Purchase = new Purchase([], false, [], [new ExpiredSubscription(DateTimeOffset.UtcNow.AddDays(-days).ToUnixTimeSeconds(), false, 1, false)]) };

        /// <summary>
        /// Each promo gets a new settings file, while all of them share one registry file under the
        /// data folder.
        /// </summary>
        private static PromoAvailability Promo(PdfExtraTagManagerConfigProvider provider, IApplicationMode mode) =>
            new(provider, mode, new Dispatcher(), new SharedSettingsRepository(Path.Combine(Home, Guid.NewGuid() + ".json")),
                new LongTermFreeUserPromoStateProvider(provider, mode, new QuarefenRegistries(Path.Combine(Home, "registry.json"))),
                new LoyaltyPromoStateManager(provider, mode), new MSConnectService(new ApplicationMode()), new DateTimeProvider());

        private sealed class Dispatcher : IDispatcher
        {
        }

        /// <summary>
        /// Inherits the tag-file proxy for its folder and stores each data-layer write in the
        /// dictionary, where a later value for the same name replaces the earlier one.
        /// </summary>
        private sealed class RecordingProxy(string folder, Dictionary<string, string> dataLayer) : TagManagerProxy(folder), ITagManagerProxy
        {
            public void UpdateDataLayerVariable(string name, string value) => dataLayer[name] = value;
        }

        /// <summary>
        /// Internal so that DialogRulesTests can reuse it.
        /// </summary>
        internal sealed class Upgrader : IUpgrader
        {
            public TriggeredBySource? Trigger { get; private set; }

            /// <summary>
            /// Each read returns a new command whose Execute stores the source it receives.
            /// </summary>
            public ICommand GoPremiumCommand => new Prism.Commands.DelegateCommand<TriggeredBySource?>(t => Trigger = t);

            public Task ShowPremiumOffers(bool isAutoPrompted, string clickedBy, GA4UserFlowData userFlowData) => Task.CompletedTask;
        }
    }
}
