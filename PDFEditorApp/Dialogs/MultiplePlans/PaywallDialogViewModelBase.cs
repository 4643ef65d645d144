/*
 * The common part of the paywall dialogs: on opening it asks the pricing service for the prices of
 * the dialog's in-apps and lets the dialog build its plans; without the plans the dialog needs it
 * stays in its no-price state. Picking a plan closes the dialog and starts its purchase.
 */
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using MSAppNS.Utils.Threading;
using MSAppNS.WebServices;
using Pdf.Localization.Resources;
using PDFEditorApp.Dialogs.MultiplePlans.Features;
using PDFEditorApp.Dialogs.MultiplePlans.Plans;
using PDFEditorApp.Dialogs.MultiplePlans.Pricelist2026;
using PDFEditorApp.InApps;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;

namespace PDFEditorApp.Dialogs.MultiplePlans
{
    /// <summary>
    /// What a paywall dialog was opened from.
    /// </summary>
    public class PaywallDialogParameters : IDialogParameters
    {
        public PaywallDialogParameters(string clickedBy, GA4UserFlowData userFlowData)
        {
            ClickedBy = clickedBy;
            UserFlowData = userFlowData;
        }

        public string ClickedBy { get; }
        public GA4UserFlowData UserFlowData { get; }
    }

    internal abstract class PaywallDialogViewModelBase : DialogAware
    {
        private readonly IPdfExtraUpgrader upgrader;
        private readonly IWpfPdfExtraMultiInAppsProvider inAppsProvider;
        private readonly IPricingInfoService pricingInfoService;
        private readonly ITrialAvailability trialAvailability;
        private readonly IGA4Analytics ga4Analytics;
        private readonly ILogger logger;
        private string clickedBy;
        private GA4UserFlowData userFlowData;
        private bool hasNoPrices;
        private int numberOfUsers = 1;

        protected PaywallDialogViewModelBase(IPdfExtraUpgrader upgrader, IWpfPdfExtraMultiInAppsProvider inAppsProvider,
            IPricingInfoService pricingInfoService, ITrialAvailability trialAvailability, IApplicationMode applicationMode,
            IGA4Analytics ga4Analytics, IDialogsService dialogsService, ITelemetry telemetry, ILogger logger)
        {
            this.upgrader = upgrader;
            this.inAppsProvider = inAppsProvider;
            this.pricingInfoService = pricingInfoService;
            this.trialAvailability = trialAvailability;
            this.ga4Analytics = ga4Analytics;
            this.logger = logger;
        }

        /// <summary>
        /// True when the prices could not be had; the dialog then shows no plans to buy.
        /// </summary>
        public bool HasNoPrices
        {
            get => hasNoPrices;
            private set => SetProperty(ref hasNoPrices, value);
        }

        public int NumberOfUsers
        {
            get => numberOfUsers;
            set => SetProperty(ref numberOfUsers, Math.Max(1, value));
        }

        protected abstract string ScreenName { get; }

        protected abstract bool ArePlansInitialized();

        protected abstract bool HasRequiredPlans();

        protected abstract IDictionary<string, string> GetInApps(IWpfPdfExtraMultiInAppsProvider inAppsProvider);

        protected abstract void CreatePlans(PlansInfo plansInfo, IDictionary<string, string> inApps);

        public override async void OnDialogOpened(IDialogParameters parameters)
        {
            if (parameters is PaywallDialogParameters paywallParameters)
            {
                clickedBy = paywallParameters.ClickedBy;
                userFlowData = paywallParameters.UserFlowData;
            }

            try
            {
                var inApps = GetInApps(inAppsProvider);
                var plansInfo = await pricingInfoService.GetPlansInfo(inApps.Values);
                if (plansInfo != null)
                    CreatePlans(plansInfo, inApps);
            }
            catch (Exception ex)
            {
                logger.LogError($"{ScreenName}: prices could not be loaded: ", ex);
            }

            HasNoPrices = !ArePlansInitialized() || !HasRequiredPlans();
        }

        /// <summary>
        /// The named plan of the dialog with its features, or null when it has no in-app or no
        /// price. The plan starts with a trial only when offered and the user may still have one.
        /// </summary>
        protected PlanInfoWithFeatureSupport CreatePlan(PlansInfo plansInfo, IDictionary<string, string> inApps, string planName,
            PdfExtraPricingPlan id, IEnumerable<PdfExtraFeatureViewModel> features, bool isTrialAvailable = true)
        {
            if (!inApps.TryGetValue(planName, out var inApp) || plansInfo.GetPlan(inApp) is not { } plan)
                return null;

            return new PlanInfoWithFeatureSupport(id, plan, inApp, isTrialAvailable && trialAvailability.CanStartTrial(inApp), plansInfo.Currency)
            {
                IncludedFeatures = features,
            };
        }

        protected string GetBillingFooter(PlanInfoWithFeatureSupport plan) =>
            plan == null ? string.Empty : string.Format(PdfStrings.ResourceManager.GetString("PaywallBillingFooter") ?? "{0}", plan.Plan.GetPriceFormated());

        protected string GetOneOffFooter(PlanInfoWithFeatureSupport plan) =>
            plan == null ? string.Empty : string.Format(PdfStrings.ResourceManager.GetString("PaywallOneOffFooter") ?? "{0}", plan.Plan.GetPriceFormated());

        /// <summary>
        /// How much cheaper a year is on the yearly plan than twelve months of the monthly one, in
        /// whole percent; 0 when either is missing.
        /// </summary>
        protected static int CalculateYearlyOverMonthlyDiscount(PlanInfoWithFeatureSupport monthly, PlanInfoWithFeatureSupport yearly)
        {
            if (monthly == null || yearly == null || monthly.Plan.Price <= 0)
                return 0;

            var yearOfMonthly = monthly.Plan.Price * 12;
            return (int)Math.Max(0, Math.Floor((yearOfMonthly - yearly.Plan.Price) * 100 / yearOfMonthly));
        }

        protected void ContinueToPlan(PlanInfoWithFeatureSupport plan, int numberOfUsers)
        {
            if (plan == null)
                return;

            ga4Analytics.TrackPremiumClicked(userFlowData);
            RaiseRequestClose(null);
            upgrader.Upgrade(clickedBy ?? ScreenName, plan.InApp, plan.IsTrialAvailable, inAppsProvider.GetDiscountCode(), userFlowData,
                new CartRedirectParams(Quantity: numberOfUsers)).Forget(logger);
        }
    }
}
