/*
 * The plain rules behind the editor's purchase screens: the web cart hosted in the side panel runs
 * its page's message with the side panel as the trigger, an object message runs its action, the
 * licence-expired dialog opens on its step with the discount it is given, the classic plans are
 * priced from the pricing stand-in's file and continue to the cart with the plan, the Store's
 * go-premium with no subscription known ends without a purchase, and the Store's go-premium and
 * expired wizards buy the plan picked and stay on their step when the Store answers not purchased.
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
using PDFEditorApp.WindowsStore.GoPremium;
using PDFEditorApp.WindowsStore.SubscriptionExpired;
using Tests.Shared;
using Xunit;

namespace PDFEditorApp.Tests
{
    /// <summary>
    /// Shared helpers from MonetizationRulesTests build the tag configuration from a JSON string
    /// and record the trigger the upgrader receives.
    /// </summary>
    public class DialogRulesTests
    {
        [Fact]
        public void WebCart_TheSidePanelCardRunsGoPremiumFromTheSidePanel_AndShowsOnlyWhereConfigured()
        {
            // This upgrader records the source handed to its GoPremiumCommand.
            var upgrader = new MonetizationRulesTests.Upgrader();
            // The tags give a cart address template with two slots and a card location of
            // SidePanel, which limits where a card is offered.
            var manager = new WebCartManager(new WebCartMessageExecutor(upgrader),
                MonetizationRulesTests.Provider("{\"cart_url_template\": \"cart/{0}/{1}\", \"card_location\": \"SidePanel\"}"));

            // No card is returned for the home screen, because the only configured location is the
            // side panel.
            Assert.Null(manager.GetCard("white", WebCardLocation.HomeScreen));
            // The message is a bare JSON string, quotes included, and the second argument names
            // the side panel; the card's command hands both to the executor.
            manager.GetCard("white", WebCardLocation.SidePanel).ExecuteActionCommand.Execute(new PDFExtraWebViewEventArgs("\"openPaywall\"", "SidePanel"));

            Assert.Equal(TriggeredBySource.SidePanel, upgrader.Trigger);
        }

        [Fact]
        public void WebCart_AnObjectMessageInItsJsonFormRunsItsAction()
        {
            var upgrader = new MonetizationRulesTests.Upgrader();

            // An object message whose url key is present, even though empty, runs its action;
            // compare the object without url in MonetizationRulesTests, which opens nothing.
            new WebCartMessageExecutor(upgrader).ExecuteMessage("{\"action\": \"openPaywall\", \"url\": \"\"}", TriggeredBySource.SidePanel);

            Assert.Equal(TriggeredBySource.SidePanel, upgrader.Trigger);
        }

        [Fact]
        public void LicenceExpired_OpensOnItsStepWithTheDiscountAndFeatures()
        {
            // Only the premium-features list is supplied; the other four dependencies are null,
            // and opening the dialog does not need them.
            var wizard = new PdfExtraWpfSubscriptionExpiredDialogViewModel(new PdfEditorGeneralPremiumFeatures(), null, null, null, null);

            // The parameters carry the plan and the discount code that the step is expected to
            // show.
            wizard.OnDialogOpened(new PdfExtraMultiplePlansDialogParameters { UltimatePersonal = new PlanInfo("ultimate", false), DiscountCode = "WB" });

            var step = Assert.IsType<PdfExtraWpfSubscriptionExpiredViewModel>(wizard.CurrentStep);
            Assert.Equal("WB", step.DiscountCode);
            Assert.NotEmpty(step.Features);
        }

        [Fact]
        public void ClassicPlans_ArePricedFromThePricesFile_AndContinueToTheCartWithThePlan_WithoutTheFileTheyHaveNoPrices()
        {
            // Empty tags, so the provider offers the classic set of plan ids.
            var inApps = new WpfPdfExtraInAppsProvider(MonetizationRulesTests.Provider("{}"));
            // This is the nested Upgrader of this class, which records the cart, not the trigger
            // recorder from MonetizationRulesTests.
            var upgrader = new Upgrader();
            // Each call builds and opens a new dialog, so prices are read at open time: first with
            // no prices file, then with one.
            ClassicPlansDialogViewModel Open()
            {
                var plans = new ClassicPlansDialogViewModel(upgrader, inApps, new PricingInfoService(), new NoTrial(), new TestApplicationMode(),
                    new MSGA4AnalyticsImpl(null, null, false), null, null, null);
                plans.OnDialogOpened(new PaywallDialogParameters("toolbar", new GA4UserFlowData("Comparison table")));
                return plans;
            }

            // No Prices.json has been written yet, so the dialog reports that it has no prices.
            Assert.True(Open().HasNoPrices);

            // The directory may not exist yet, hence the call to create it.
            var file = Path.Combine(PathConstants.ApplicationDataDirectory, "Prices.json");
            Directory.CreateDirectory(PathConstants.ApplicationDataDirectory);
            // Writes a dictionary keyed by every multiple-plans in-app id, each priced 49.99 USD,
            // so any plan the dialog looks up has a price.
            File.WriteAllText(file, JsonSerializer.Serialize(inApps.GetMultiplePlansInApps().Values.ToDictionary(id => id, id => new { Price = 49.99m, Currency = "USD" })));
            // The finally block deletes the file, so later dialogs in the same data folder again
            // open with no prices.
            try
            {
                var plans = Open();
                Assert.False(plans.HasNoPrices);
                Assert.Equal(49.99m, plans.CurrentUltimate.Plan.Price);

                // Continuing passes the toolbar as the source given at open time, together with
                // the in-app id stored under the ultimatePersonal key.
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
            // Built over the real store upgrader and the supported subscription ids.
            var upgrader = new UwpUpgraderViewModel(new UwpUpgrader(new MicrosoftStore()), new PdfExtraStoreInAppIds(AppConfiguration.SupportedPdfExtraSubscriptionIds));

            // There is no assertion: the test passes as long as the call completes without
            // throwing.
            await upgrader.ShowPremiumOffers(false, "GoPremium", null);
        }

        [Fact]
        public void StoreGoPremium_APickedPlanIsAskedOfTheStore_TheOneOffLeadsToItsStep_NotPurchasedStaysOnTheStep()
        {
            // The fake store records every in-app id it is asked for and always answers
            // NotPurchased.
            var store = new Store();
            var config = MonetizationRulesTests.Provider("{}");
            var wizard = new UwpPdfExtraGoPremiumWizardViewModel(null, new NoTrial(), new MSGA4AnalyticsImpl(null, null, false), null, store, config,
                new UwpUpgrader(store), new PdfEditorGeneralPremiumFeatures(), null);
            // Opened for the Compress feature from a locked-feature flow.
            wizard.OnDialogOpened(new UwpPdfExtraGoPremiumParameters("Compress", new GA4UserFlowData("Locked feature"), null));
            var step = Assert.IsAssignableFrom<UwpFeaturesViewModelBase>(wizard.CurrentStep);

            // The store is asked for Ultimate, answers NotPurchased, and the wizard stays on the
            // features step.
            step.PickPlanCommand.Execute(step.Plans.Ultimate);
            Assert.Same(step, wizard.CurrentStep);
            step.PickPlanCommand.Execute(step.Plans.OneOff);
            // Picking the one-off plan moves the wizard to the one-off step instead.
            var oneOff = Assert.IsAssignableFrom<OneOffPlanViewModelBase>(wizard.CurrentStep);
            oneOff.ContinueCommand.Execute(null);

            // After Continue the store again answers NotPurchased, so the one-off step stays
            // current.
            Assert.Same(oneOff, wizard.CurrentStep);
            // Exactly two requests, in this order: Ultimate from the features step, then the
            // one-off.
            Assert.Equal([config.GetUwpInAppsConfig().UltimateInApp, config.GetUwpInAppsConfig().OneOffInApp], store.Asked);
        }

        [Fact]
        public void StoreExpired_BuysThePickedPlanOnItsStep_TheOneOffToo_NotPurchasedStaysOnTheStep()
        {
            var store = new Store();
            var config = MonetizationRulesTests.Provider("{}");
            var wizard = new UwpPdfExtraSubscriptionExpiredWizardViewModel(null, new NoTrial(), new MSGA4AnalyticsImpl(null, null, false), null, store, config,
                new UwpUpgrader(store), new PdfEditorGeneralPremiumFeatures(), null, null);
            // Opened with null parameters.
            wizard.OnDialogOpened(null);
            var step = Assert.IsAssignableFrom<UwpFeaturesViewModelBase>(wizard.CurrentStep);

            step.PickPlanCommand.Execute(step.Plans.Premium);
            // Unlike the go-premium wizard, here picking the one-off plan asks the store directly,
            // without leaving the features step.
            step.PickPlanCommand.Execute(step.Plans.OneOff);

            Assert.Same(step, wizard.CurrentStep);
            // Two requests in the order the plans were picked: Premium, then the one-off.
            Assert.Equal([config.GetUwpInAppsConfig().PremiumInApp, config.GetUwpInAppsConfig().OneOffInApp], store.Asked);
        }

        private sealed class Store : IMicrosoftStore
        {
            public List<string> Asked { get; } = new();

            public Task<Windows.Services.Store.StorePurchaseStatus> RequestPurchaseAsync(string inApp)
            {
                Asked.Add(inApp);
                // Every request answers NotPurchased, so no wizard in these tests ever reaches a
                // completed purchase.
                return Task.FromResult(Windows.Services.Store.StorePurchaseStatus.NotPurchased);
            }
        }

        /// <summary>
        /// Reports no trial at all and no trial for any in-app id.
        /// </summary>
        private sealed class NoTrial : ITrialAvailability
        {
            public bool IsTrialAvailable => false;

            public bool CanStartTrial(string inApp) => false;
        }

        private sealed class Upgrader : IPdfExtraUpgrader
        {
            /// <summary>
            /// Holds the source and in-app id of the latest Upgrade call; it stays default until
            /// one is made.
            /// </summary>
            public (string ClickedBy, string InApp) Cart { get; private set; }

            public ICommand GoPremiumCommand => null;

            public Task ShowPremiumOffers(bool isAutoPrompted, string clickedBy, GA4UserFlowData userFlowData) => Task.CompletedTask;

            public Task UpgradeSubscription(string clickedBy, GA4UserFlowData userFlowData) => Task.CompletedTask;

            public Task Upgrade(string clickedBy, string inApp, bool isTrialAvailable, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams)
            {
                Cart = (clickedBy, inApp);
                return Task.CompletedTask;
            }

            /// <summary>
            /// The overload without a trial flag forwards with false, so both overloads record the
            /// cart.
            /// </summary>
            public Task Upgrade(string clickedBy, string inApp, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams) =>
                Upgrade(clickedBy, inApp, false, discountCode, userFlowData, cartRedirectParams);
        }
    }
}
