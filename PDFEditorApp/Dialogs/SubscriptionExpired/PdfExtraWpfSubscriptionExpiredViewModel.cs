/*
 * The installer build's expired-subscription step: it lists what premium gives and offers the
 * plans again through the upgrader, ending the wizard first.
 */
using System.Windows.Input;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Utils.Analytics;
using MSAppNS.Utils.Threading;
using Prism.Commands;
using QuareFen.Core.Contracts.Interfaces;

namespace PDFEditorApp.Dialogs.SubscriptionExpired
{
    /// <summary>
    /// A wizard step for an expired subscription. The step's data is fixed when it is built, and
    /// its one command ends the wizard before the plans are offered.
    /// </summary>
    internal class PdfExtraWpfSubscriptionExpiredViewModel : IWizardStep
    {
        /// <summary>
        /// This is sent to the upgrader as the click source for every plans offer opened from this
        /// step.
        /// </summary>
        private const string ClickedBy = "GoPremiumExpired";

        public PdfExtraWpfSubscriptionExpiredViewModel(IStepTransition stepTransition, IGeneralPremiumFeatures generalPremiumFeatures,
            PlansInfos plansInfos, IPdfExtraUpgrader upgrader, ITrialAvailability trialAvailability, IGA4Analytics ga4Analytics,
            ILogger logger, string discountCode)
        {
            // The features are copied into a list once, at construction, so the step shows that
            // fixed set.
            Features = generalPremiumFeatures.GetFeatures().ToList();
            PlansInfos = plansInfos;
            DiscountCode = discountCode;
            // One flow-data object is shared by the analytics event and the upgrader call, so both
            // report the same source.
            var userFlowData = new GA4UserFlowData("Comparison table", TriggeredBySource.SidePanel);
            UpgradeCommand = new DelegateCommand(() =>
            {
                // The wizard is finished before the offers open. The offers call is not awaited;
                // `Forget` is given the logger instead.
                stepTransition.Finish();
                ga4Analytics.TrackPremiumClicked(userFlowData);
                upgrader.ShowPremiumOffers(false, ClickedBy, userFlowData).Forget(logger);
            });
        }

        public string Id => "SubscriptionExpired";

        public IReadOnlyList<FeatureViewModel> Features { get; }

        public PlansInfos PlansInfos { get; }

        /// <summary>
        /// This is whatever the caller passed. No null or empty check is made here.
        /// </summary>
        public string DiscountCode { get; }

        public ICommand UpgradeCommand { get; }
    }
}
