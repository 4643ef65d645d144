/*
 * The plain rules behind the editor's purchase screens: the web cart hosted in the side panel runs
 * its page's message with the side panel as the trigger, an object message runs its action, and
 * the licence-expired dialog opens on its step with the discount it is given.
 */
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Utils.Analytics;
using PDFEditorApp.Dialogs.MultiplePlans;
using PDFEditorApp.Dialogs.SubscriptionExpired;
using PDFEditorApp.GoPremium;
using PDFEditorApp.Utils;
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
    }
}
