/*
 * Drives a paywall that offers Ultimate and Premium plans with a yearly or monthly switch, a
 * Lifetime one-off plan, an optional Teams plan and a free tier. GetInApps supplies the in-app map
 * and CreatePlans fills the six plan properties, the free price and the yearly discount;
 * ArePlansInitialized and HasRequiredPlans report which of these are present. Each plan setter
 * raises change notices for derived properties that read it, and IsYearlySelected re-notifies
 * everything that follows the billing period. The four commands pass the chosen plan to the base
 * ContinueToPlan.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices;
using MSAppNS.MSConnect.Upgrade;
using PDFEditorApp.Dialogs.MultiplePlans.Features;
using PDFEditorApp.Dialogs.MultiplePlans.Plans;
using PDFEditorApp.Dialogs.MultiplePlans.Pricelist2026;
using PDFEditorApp.InApps;
using Pdf.Localization.Resources;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using Prism.Commands;
using System.Collections.Generic;
using System.Windows.Input;

namespace PDFEditorApp.Dialogs.MultiplePlans.FaceliftedPlans
{
    internal class FaceliftedPlansDialogViewModel : PaywallDialogViewModelBase
    {
        /// <summary>
        /// Backing fields for the plan properties, null until CreatePlans runs; the Has properties
        /// and the two plan checks treat null as an absent plan.
        /// </summary>
        private PlanInfoWithFeatureSupport ultimateYearly;
        private PlanInfoWithFeatureSupport ultimateMonthly;
        private PlanInfoWithFeatureSupport premiumYearly;
        private PlanInfoWithFeatureSupport premiumMonthly;
        private PlanInfoWithFeatureSupport lifetime;
        private PlanInfoWithFeatureSupport teams;
        private bool isYearlySelected;
        /// <summary>
        /// Percentage saved by yearly over monthly Ultimate billing, shown in the Ultimate badge
        /// when above zero.
        /// </summary>
        private int yearlyOverMonthlyUltimateDiscount;
        /// <summary>
        /// Zero price formatted by the Ultimate yearly plan; null when that plan is absent.
        /// </summary>
        private string freePrice;

        /// <summary>
        /// Free-tier feature list, built once when the view model is created.
        /// </summary>
        public IEnumerable<PdfExtraFeatureViewModel> FreeFeatures { get; } = new PaywallPlanFeatures().FreeFeatures;

        public FaceliftedPlansDialogViewModel(
              IPdfExtraUpgrader upgrader,
              IWpfPdfExtraMultiInAppsProvider inAppsProvider,
              IPricingInfoService pricingInfoService,
              ITrialAvailability trialAvailability,
              IApplicationMode applicationMode,
              IGA4Analytics ga4Analytics,
              IDialogsService dialogsService,
              ITelemetry telemetry,
              ILogger logger)
            : base(upgrader, inAppsProvider, pricingInfoService, trialAvailability, applicationMode, ga4Analytics, dialogsService, telemetry, logger)
        {
            // Yearly billing is selected when the dialog starts.
            IsYearlySelected = true;

            // Each command reads its plan when executed, so the Ultimate and Premium ones follow
            // the billing switch; only Teams passes the NumberOfUsers value, the others always buy
            // for one user.
            ContinueToUltimateCommand = new DelegateCommand(() => ContinueToPlan(CurrentUltimate, numberOfUsers: 1));
            ContinueToPremiumCommand = new DelegateCommand(() => ContinueToPlan(CurrentPremium, numberOfUsers: 1));
            ContinueToLifetimeCommand = new DelegateCommand(() => ContinueToPlan(Lifetime, numberOfUsers: 1));
            ContinueToTeamsCommand = new DelegateCommand(() => ContinueToPlan(Teams, NumberOfUsers));
        }

        public PlanInfoWithFeatureSupport UltimateYearly
        {
            get => ultimateYearly;
            private set
            {
                SetProperty(ref ultimateYearly, value);
                RaisePropertyChanged(nameof(UltimateFooter));
            }
        }

        public PlanInfoWithFeatureSupport UltimateMonthly
        {
            get => ultimateMonthly;
            private set
            {
                SetProperty(ref ultimateMonthly, value);
                // Monthly plan changes affect the selected plan, the monthly availability flag and
                // the footer, so all three are re-notified.
                RaisePropertyChanged(nameof(CurrentUltimate));
                RaisePropertyChanged(nameof(HasMonthlyPlans));
                RaisePropertyChanged(nameof(UltimateFooter));
            }
        }

        public PlanInfoWithFeatureSupport PremiumYearly
        {
            get => premiumYearly;
            private set
            {
                SetProperty(ref premiumYearly, value);
                RaisePropertyChanged(nameof(PremiumFooter));
            }
        }

        public PlanInfoWithFeatureSupport PremiumMonthly
        {
            get => premiumMonthly;
            private set
            {
                SetProperty(ref premiumMonthly, value);
                RaisePropertyChanged(nameof(CurrentPremium));
                RaisePropertyChanged(nameof(HasMonthlyPlans));
                RaisePropertyChanged(nameof(PremiumFooter));
            }
        }

        public PlanInfoWithFeatureSupport Lifetime
        {
            get => lifetime;
            private set
            {
                SetProperty(ref lifetime, value);
                RaisePropertyChanged(nameof(LifetimeFooter));
            }
        }

        public PlanInfoWithFeatureSupport Teams
        {
            get => teams;
            private set
            {
                SetProperty(ref teams, value);
                RaisePropertyChanged(nameof(HasTeamsPlan));
            }
        }

        /// <summary>
        /// Plan shown and bought in the Ultimate column: the yearly plan while yearly is selected,
        /// otherwise the monthly one.
        /// </summary>
        public PlanInfoWithFeatureSupport CurrentUltimate => IsYearlySelected ? UltimateYearly : UltimateMonthly;

        public PlanInfoWithFeatureSupport CurrentPremium => IsYearlySelected ? PremiumYearly : PremiumMonthly;

        public bool IsYearlySelected
        {
            get => isYearlySelected;
            set
            {
                // Switching period changes both current plans, their footers and the Ultimate
                // badge, so each is re-notified.
                SetProperty(ref isYearlySelected, value);
                RaisePropertyChanged(nameof(CurrentUltimate));
                RaisePropertyChanged(nameof(CurrentPremium));
                RaisePropertyChanged(nameof(UltimateBadge));
                RaisePropertyChanged(nameof(UltimateFooter));
                RaisePropertyChanged(nameof(PremiumFooter));
            }
        }

        /// <summary>
        /// The monthly option needs both monthly plans; if either is null this is false.
        /// </summary>
        public bool HasMonthlyPlans => UltimateMonthly != null && PremiumMonthly != null;

        public bool HasTeamsPlan => Teams != null;

        public int YearlyOverMonthlyUltimateDiscount
        {
            get => yearlyOverMonthlyUltimateDiscount;
            private set
            {
                SetProperty(ref yearlyOverMonthlyUltimateDiscount, value);
                RaisePropertyChanged(nameof(HasYearlyOverMonthlyUltimateDiscount));
                RaisePropertyChanged(nameof(UltimateBadge));
            }
        }

        public bool HasYearlyOverMonthlyUltimateDiscount => YearlyOverMonthlyUltimateDiscount > 0;

        public string FreePrice
        {
            get => freePrice;
            private set => SetProperty(ref freePrice, value);
        }

        public string UltimateFooter => GetBillingFooter(CurrentUltimate);

        public string PremiumFooter => GetBillingFooter(CurrentPremium);

        public string LifetimeFooter => GetOneOffFooter(Lifetime);

        /// <summary>
        /// With yearly selected and a positive discount, e.g. 20, the badge is
        /// PaywallSavePercentageBadge formatted with 20; with monthly selected or no discount it is
        /// the most-popular text.
        /// </summary>
        public string UltimateBadge => IsYearlySelected && HasYearlyOverMonthlyUltimateDiscount
            ? string.Format(PdfStrings.PaywallSavePercentageBadge, YearlyOverMonthlyUltimateDiscount)
            : PdfStrings.Pricelist2026MostPopularBadge;

        public ICommand ContinueToUltimateCommand { get; }

        public ICommand ContinueToPremiumCommand { get; }

        public ICommand ContinueToLifetimeCommand { get; }

        public ICommand ContinueToTeamsCommand { get; }

        protected override string ScreenName => "FaceliftedMultiplePlansDialog";

        /// <summary>
        /// True as soon as any one of the three core plans exists; Teams and the monthly plans do
        /// not count.
        /// </summary>
        protected override bool ArePlansInitialized()
        {
            return UltimateYearly != null || PremiumYearly != null || Lifetime != null;
        }

        /// <summary>
        /// Stricter than ArePlansInitialized: all three core plans must exist, while Teams and the
        /// monthly plans stay optional.
        /// </summary>
        protected override bool HasRequiredPlans()
        {
            return UltimateYearly != null && PremiumYearly != null && Lifetime != null;
        }

        protected override IDictionary<string, string> GetInApps(IWpfPdfExtraMultiInAppsProvider inAppsProvider)
        {
            return inAppsProvider.GetFaceliftedMultiplePlansInApps();
        }

        protected override void CreatePlans(PlansInfo plansInfo, IDictionary<string, string> inApps)
        {
            // Features come from one PaywallPlanFeatures instance for the personal plans, and from
            // PlanFeatureSupport for Teams.
            PaywallPlanFeatures planFeatures = new();

            UltimateYearly = CreatePlan(plansInfo, inApps, planName: "ultimatePersonal", PdfExtraPricingPlan.ultimatePersonal, planFeatures.UltimateFeatures);
            UltimateMonthly = CreatePlan(plansInfo, inApps, planName: "ultimatePersonalAlternative", PdfExtraPricingPlan.ultimatePersonalAlternative, planFeatures.UltimateFeatures);
            PremiumYearly = CreatePlan(plansInfo, inApps, planName: "yearly", PdfExtraPricingPlan.yearly, planFeatures.PremiumFeatures);
            // The Premium monthly plan is looked up under the name "monthly" but uses the
            // yearlyAlternative pricing plan.
            PremiumMonthly = CreatePlan(plansInfo, inApps, planName: "monthly", PdfExtraPricingPlan.yearlyAlternative, planFeatures.PremiumFeatures);
            // Lifetime alone is created without a trial.
            Lifetime = CreatePlan(plansInfo, inApps, planName: "oneoff", PdfExtraPricingPlan.one_off, planFeatures.LifetimeFeatures, isTrialAvailable: false);
            Teams = CreatePlan(plansInfo, inApps, planName: "teamYearly", PdfExtraPricingPlan.teamsYearly, new PlanFeatureSupport().BusinessFeatures);

            FreePrice = UltimateYearly?.Plan.GetZeroPriceFormated();
            // Runs after both Ultimate plans are set because it compares them; its setter then
            // re-notifies the badge.
            YearlyOverMonthlyUltimateDiscount = CalculateYearlyOverMonthlyDiscount(UltimateMonthly, UltimateYearly);
        }
    }
}
