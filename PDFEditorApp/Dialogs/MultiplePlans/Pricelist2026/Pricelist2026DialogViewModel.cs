/*
 * Backs the 2026 pricelist paywall with four plan cards: yearly personal, monthly personal,
 * lifetime and teams. The GetInApps and CreatePlans overrides supply the in-app map and build each
 * card. CreatePlans then derives the free price and the yearly-over-monthly discount from the
 * created plans. A yearly/monthly toggle picks the current personal plan. Each setter raises
 * change notices for the computed properties that read it, keeping the badge, footers and plan
 * flags in step. The three continue commands pass the chosen plan and seat count to the base
 * ContinueToPlan.
 */
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using Pdf.Localization.Resources;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows.Input;
using MSAppNS.AppMode;
using MSAppNS.DialogServices;
using PDFEditorApp.Dialogs.MultiplePlans.Features;
using PDFEditorApp.Dialogs.MultiplePlans.Plans;
using PDFEditorApp.InApps;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;

namespace PDFEditorApp.Dialogs.MultiplePlans.Pricelist2026;

class Pricelist2026DialogViewModel : PaywallDialogViewModelBase
{
    private PlanInfoWithFeatureSupport? _ultimateYearly;
    private PlanInfoWithFeatureSupport? _ultimateMonthly;
    private PlanInfoWithFeatureSupport? _lifetime;
    private PlanInfoWithFeatureSupport? _teams;
    private bool _isYearlySelected;
    private int _yearlyOverMonthlyDiscount;
    private string? _freePrice;

    public Pricelist2026DialogViewModel(
        IPdfExtraUpgrader upgrader,
        IWpfPdfExtraMultiInAppsProvider inAppsProvider,
        IPricingInfoService pricingInfoService,
        ITrialAvailability trialAvailability,
        IApplicationMode applicationMode,
        IGA4Analytics ga4Analytics,
        IDialogsService dialogsService,
        ITelemetry telemetry,
        ILogger logger) :
        base(
            upgrader,
            inAppsProvider,
            pricingInfoService,
            trialAvailability,
            applicationMode,
            ga4Analytics,
            dialogsService,
            telemetry,
            logger)
    {
        // Starts on yearly, so CurrentUltimate resolves to UltimateYearly until the toggle
        // changes.
        IsYearlySelected = true;

        this.ContinueToLifetimeCommand = new DelegateCommand(() => ContinueToPlan(this.Lifetime, numberOfUsers: 1));
        // The lambda reads CurrentUltimate when it runs, not when it is built, so the command
        // follows the current toggle state.
        this.ContinueToUltimateCommand = new DelegateCommand(() => ContinueToPlan(this.CurrentUltimate, numberOfUsers: 1));
        // Only the teams plan uses NumberOfUsers from the base; the lifetime and personal plans
        // always pass one user.
        this.ContinueToTeamsCommand = new DelegateCommand(() => ContinueToPlan(this.Teams, NumberOfUsers));
    }

    public IEnumerable<PdfExtraFeatureViewModel> FreeFeatures { get; } = new PaywallPlanFeatures().FreeFeatures;

    public PlanInfoWithFeatureSupport? UltimateYearly
    {
        get => _ultimateYearly;
        private set
        {
            this.SetProperty(ref _ultimateYearly, value);
            // UltimateFooter reads CurrentUltimate, which may be this plan, so its text is
            // refreshed.
            this.RaisePropertyChanged(nameof(UltimateFooter));
        }
    }

    public PlanInfoWithFeatureSupport? UltimateMonthly
    {
        get => _ultimateMonthly;
        private set
        {
            // Changing the monthly plan can change CurrentUltimate, HasMonthlyPlan and the footer
            // text, so all three are raised.
            this.SetProperty(ref _ultimateMonthly, value);
            this.RaisePropertyChanged(nameof(CurrentUltimate));
            this.RaisePropertyChanged(nameof(HasMonthlyPlan));
            this.RaisePropertyChanged(nameof(UltimateFooter));
        }
    }

    public PlanInfoWithFeatureSupport? Lifetime
    {
        get => _lifetime;
        private set
        {
            this.SetProperty(ref _lifetime, value);
            this.RaisePropertyChanged(nameof(LifetimeFooter));
        }
    }

    public PlanInfoWithFeatureSupport? Teams
    {
        get => _teams;
        private set
        {
            this.SetProperty(ref _teams, value);
            this.RaisePropertyChanged(nameof(HasTeamsPlan));
        }
    }

    /// <summary>
    /// With the toggle on this returns the yearly plan; with it off, the monthly plan, which is
    /// null if it was not created.
    /// </summary>
    public PlanInfoWithFeatureSupport? CurrentUltimate => this.IsYearlySelected ? this.UltimateYearly : this.UltimateMonthly;

    public bool IsYearlySelected
    {
        get => _isYearlySelected;
        set
        {
            // The badge and the footer both depend on the toggle, so they are raised along with
            // CurrentUltimate.
            this.SetProperty(ref _isYearlySelected, value);
            this.RaisePropertyChanged(nameof(CurrentUltimate));
            this.RaisePropertyChanged(nameof(UltimateBadge));
            this.RaisePropertyChanged(nameof(UltimateFooter));
        }
    }

    public bool HasMonthlyPlan => this.UltimateMonthly != null;

    public bool HasTeamsPlan => this.Teams != null;

    public int YearlyOverMonthlyDiscount
    {
        get => _yearlyOverMonthlyDiscount;
        private set
        {
            this.SetProperty(ref _yearlyOverMonthlyDiscount, value);
            this.RaisePropertyChanged(nameof(HasYearlyOverMonthlyDiscount));
            this.RaisePropertyChanged(nameof(UltimateBadge));
        }
    }

    /// <summary>
    /// A zero or negative discount counts as none.
    /// </summary>
    public bool HasYearlyOverMonthlyDiscount => YearlyOverMonthlyDiscount > 0;

    public string? FreePrice
    {
        get => _freePrice;
        private set => this.SetProperty(ref _freePrice, value);
    }

    public string UltimateFooter => GetBillingFooter(this.CurrentUltimate);

    public string LifetimeFooter => GetOneOffFooter(this.Lifetime);

    public string UltimateBadge
    {
        get
        {
            // Example: with yearly selected and a discount of 20, the save-percentage template is
            // formatted with 20. If monthly is selected or the discount is 0, the most-popular
            // badge shows instead.
            if (this.IsYearlySelected && HasYearlyOverMonthlyDiscount)
            {
                return string.Format(PdfStrings.PaywallSavePercentageBadge, this.YearlyOverMonthlyDiscount);
            }
            else
            {
                return PdfStrings.Pricelist2026MostPopularBadge;
            }
        }
    }

    public ICommand ContinueToLifetimeCommand { get; }

    public ICommand ContinueToUltimateCommand { get; }

    public ICommand ContinueToTeamsCommand { get; }

    protected override string ScreenName => nameof(Pricelist2026Dialog);

    /// <summary>
    /// True once any of the four plans exists. HasRequiredPlans, by contrast, needs both the yearly
    /// personal plan and the lifetime plan. The monthly and teams plans are optional and are
    /// reported through HasMonthlyPlan and HasTeamsPlan.
    /// </summary>
    protected override bool ArePlansInitialized() => this.UltimateYearly != null ||
                                                     this.UltimateMonthly != null ||
                                                     this.Lifetime != null ||
                                                     this.Teams != null;

    protected override bool HasRequiredPlans() => this.UltimateYearly != null && this.Lifetime != null;

    protected override IDictionary<string, string> GetInApps(IWpfPdfExtraMultiInAppsProvider inAppsProvider)
        => inAppsProvider.GetPricelist2026InApps();

    protected override void CreatePlans(PlansInfo plansInfo, IDictionary<string, string> inApps)
    {
        var features = new PaywallPlanFeatures();

        // The yearly and monthly personal plans share one ultimate feature list, and each plan
        // gets its matching PdfExtraPricingPlan id.
        this.UltimateYearly = CreatePlan(plansInfo, inApps, "ultimatePersonal", PdfExtraPricingPlan.ultimatePersonal, features.UltimateFeatures);
        this.UltimateMonthly = CreatePlan(plansInfo, inApps, "ultimatePersonalAlternative", PdfExtraPricingPlan.ultimatePersonalAlternative, features.UltimateFeatures);
        // Lifetime is a one-off purchase created with the trial flag forced off.
        this.Lifetime = CreatePlan(plansInfo, inApps, "oneoff", PdfExtraPricingPlan.one_off, features.LifetimeFeatures, isTrialAvailable: false);
        // Teams rows come from PlanFeatureSupport's business list rather than from
        // PaywallPlanFeatures.
        this.Teams = CreatePlan(plansInfo, inApps, "teamYearly", PdfExtraPricingPlan.teamsYearly, new PlanFeatureSupport().BusinessFeatures);

        // Runs after the plans are assigned because it reads UltimateYearly; FreePrice stays null
        // if that plan was not created.
        this.FreePrice = this.UltimateYearly?.Plan.GetZeroPriceFormated();
        // Compares the monthly plan against the yearly one; the setter then refreshes the badge
        // and HasYearlyOverMonthlyDiscount.
        this.YearlyOverMonthlyDiscount = CalculateYearlyOverMonthlyDiscount(this.UltimateMonthly, this.UltimateYearly);
    }
}
