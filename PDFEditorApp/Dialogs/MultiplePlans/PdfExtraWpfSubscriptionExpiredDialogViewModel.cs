/*
 * Drives a wizard-style dialog shown when a subscription has expired, with a single supported
 * step, "Features". OnDialogOpened accepts only PdfExtraMultiplePlansDialogParameters. It packs
 * that object's five plan entries into a PlansInfos, keeps the discount code and then starts the
 * wizard at the step id the parameters name. CreateStepViewModel hands the stored plans, the
 * discount code and the injected services to the step's view model, so those fields must be filled
 * before any step is created.
 */
using System;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using PDFEditorApp.Dialogs.SubscriptionExpired;
using PDFEditorApp.Dialogs.MultiplePlans.AbTestDesigns;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.DialogServices;
using MSAppNS.Controls.Dialogs.GoPremium.Features;

namespace PDFEditorApp.Dialogs.MultiplePlans;

public class PdfExtraWpfSubscriptionExpiredDialogViewModel : WizardViewModel
{
    private readonly IGeneralPremiumFeatures generalPremiumFeatures;
    private readonly IPdfExtraUpgrader pdfExtraUpgrader;
    private readonly ILogger logger;
    private readonly ITrialAvailability trialAvailability;
    private readonly IGA4Analytics ga4Analytics;

    public PaywallDesignParameters DesignParameters { get; } = new();

    private PlansInfos? plansInfos;
    private string? discountCode;

    public PdfExtraWpfSubscriptionExpiredDialogViewModel(
        IGeneralPremiumFeatures generalPremiumFeatures,
        IPdfExtraUpgrader pdfExtraUpgrader,
        ILogger logger,
        ITrialAvailability trialAvailability,
        IGA4Analytics ga4Analytics)
    {
        this.generalPremiumFeatures = generalPremiumFeatures;
        this.pdfExtraUpgrader = pdfExtraUpgrader;
        this.logger = logger;
        this.trialAvailability = trialAvailability;
        this.ga4Analytics = ga4Analytics;
    }

    public override void OnDialogOpened(IDialogParameters? parameters)
    {
        // Any other parameter type, including null, leaves the plans and discount code unset and
        // initializes no first step.
        if (parameters is not PdfExtraMultiplePlansDialogParameters parametersData) return;

        plansInfos = new PlansInfos(
            parametersData.UltimatePersonal,
            parametersData.Yearly,
            parametersData.OneOff,
            parametersData.UltimatePersonalAlternative,
            parametersData.YearlyAlternative);
        discountCode = parametersData.DiscountCode;

        // Runs last because building the step reads plansInfos and discountCode, which are set
        // just above.
        InitializeFirstStep(parametersData.FirstStep);
    }

    protected override IWizardStep CreateStepViewModel(string stepId)
    {
        // Only "Features" is recognised and any other id throws ArgumentException; the
        // null-forgiving plansInfos relies on OnDialogOpened having run with valid parameters.
        return stepId switch
        {
            "Features" =>
                new PdfExtraWpfSubscriptionExpiredViewModel(
                    this,
                    generalPremiumFeatures,
                    plansInfos!,
                    pdfExtraUpgrader,
                    trialAvailability,
                    ga4Analytics,
                    logger,
                    discountCode),
            _ => throw new ArgumentException("Not supported Step")
        };
    }
}
