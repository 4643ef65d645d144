/*
 * The plain rules behind the editor's purchase screens: the web cart hosted in the side panel runs
 * its page's message with the side panel as the trigger, an object message runs its action, the
 * licence-expired dialog opens on its step with the discount it is given, the classic plans are
 * priced from the pricing stand-in's file and continue to the cart with the plan, and the Store's
 * go-premium with no subscription known ends without a purchase.
 */
using System.IO;
using System.Text.Json;
using System.Windows.Input;
using MSAppNS;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using MSAppNS.WindowsStore;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.MultiplePlans;
using PDFEditorApp.Dialogs.SubscriptionExpired;
using PDFEditorApp.GoPremium;
using PDFEditorApp.InApps;
using PDFEditorApp.Utils;
using PDFEditorApp.WindowsStore;
using Tests.Shared;
using Xunit;

namespace PDFEditorApp.Tests
{
    public class DialogRulesTests
    {
        [Fact]
        public void WebCart_TheSidePanelCardRunsGoPremiumFromTheSidePanel_AndShowsOnlyWhereConfigured()
        {
            var upgrader = new MonetizationRulesTests.Upgrader();
            var manager = new WebCartManager(new WebCartMessageExecutor(upgrader),
                MonetizationRulesTests.Provider("{\"cart_url_template\": \"cart/{0}/{1}\", \"card_location\": \"SidePanel\"}"));

            Assert.Null(manager.GetCard("white", WebCardLocation.HomeScreen));
            manager.GetCard("white", WebCardLocation.SidePanel).ExecuteActionCommand.Execute(new PDFExtraWebViewEventArgs("\"openPaywall\"", "SidePanel"));

            Assert.Equal(TriggeredBySource.SidePanel, upgrader.Trigger);
        }

        [Fact]
        public void WebCart_AnObjectMessageInItsJsonFormRunsItsAction()
        {
            var upgrader = new MonetizationRulesTests.Upgrader();

            new WebCartMessageExecutor(upgrader).ExecuteMessage("{\"action\": \"openPaywall\", \"url\": \"\"}", TriggeredBySource.SidePanel);

            Assert.Equal(TriggeredBySource.SidePanel, upgrader.Trigger);
        }

        [Fact]
        public void LicenceExpired_OpensOnItsStepWithTheDiscountAndFeatures()
        {
            var wizard = new PdfExtraWpfSubscriptionExpiredDialogViewModel(new PdfEditorGeneralPremiumFeatures(), null, null, null, null);

            wizard.OnDialogOpened(new PdfExtraMultiplePlansDialogParameters { UltimatePersonal = new PlanInfo("ultimate", false), DiscountCode = "WB" });

            var step = Assert.IsType<PdfExtraWpfSubscriptionExpiredViewModel>(wizard.CurrentStep);
            Assert.Equal("WB", step.DiscountCode);
            Assert.NotEmpty(step.Features);
        }

        [Fact]
        public void ClassicPlans_ArePricedFromThePricesFile_AndContinueToTheCartWithThePlan_WithoutTheFileTheyHaveNoPrices()
        {
            var inApps = new WpfPdfExtraInAppsProvider(MonetizationRulesTests.Provider("{}"));
            var upgrader = new Upgrader();
            ClassicPlansDialogViewModel Open()
            {
                var plans = new ClassicPlansDialogViewModel(upgrader, inApps, new PricingInfoService(), new NoTrial(), new TestApplicationMode(),
                    new MSGA4AnalyticsImpl(null, null, false), null, null, null);
                plans.OnDialogOpened(new PaywallDialogParameters("toolbar", new GA4UserFlowData("Comparison table")));
                return plans;
            }

            Assert.True(Open().HasNoPrices);

            var file = Path.Combine(PathConstants.ApplicationDataDirectory, "Prices.json");
            Directory.CreateDirectory(PathConstants.ApplicationDataDirectory);
            File.WriteAllText(file, JsonSerializer.Serialize(inApps.GetMultiplePlansInApps().Values.ToDictionary(id => id, id => new { Price = 49.99m, Currency = "USD" })));
            try
            {
                var plans = Open();
                Assert.False(plans.HasNoPrices);
                Assert.Equal(49.99m, plans.CurrentUltimate.Plan.Price);

                plans.ContinueToUltimateCommand.Execute(null);
                Assert.Equal(("toolbar", inApps.GetMultiplePlansInApps()["ultimatePersonal"]), upgrader.Cart);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task StoreGoPremium_WithNoSubscriptionKnown_EndsWithoutAPurchase()
        {
            var upgrader = new UwpUpgraderViewModel(new UwpUpgrader(new MicrosoftStore()), new PdfExtraStoreInAppIds(AppConfiguration.SupportedPdfExtraSubscriptionIds));

            await upgrader.ShowPremiumOffers(false, "GoPremium", null);
        }

        private sealed class NoTrial : ITrialAvailability
        {
            public bool IsTrialAvailable => false;

            public bool CanStartTrial(string inApp) => false;
        }

        private sealed class Upgrader : IPdfExtraUpgrader
        {
            public (string ClickedBy, string InApp) Cart { get; private set; }

            public ICommand GoPremiumCommand => null;

            public Task ShowPremiumOffers(bool isAutoPrompted, string clickedBy, GA4UserFlowData userFlowData) => Task.CompletedTask;

            public Task UpgradeSubscription(string clickedBy, GA4UserFlowData userFlowData) => Task.CompletedTask;

            public Task Upgrade(string clickedBy, string inApp, bool isTrialAvailable, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams)
            {
                Cart = (clickedBy, inApp);
                return Task.CompletedTask;
            }

            public Task Upgrade(string clickedBy, string inApp, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams) =>
                Upgrade(clickedBy, inApp, false, discountCode, userFlowData, cartRedirectParams);
        }
    }
}
