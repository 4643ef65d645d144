/*
 * What the installer build's plans and subscription-expired dialogs open with: the plans to
 * offer, the discount code to apply and the step to start on.
 */
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs.MultiplePlans;

public class PdfExtraMultiplePlansDialogParameters : IDialogParameters
{
    public PlanInfo UltimatePersonal { get; init; }

    public PlanInfo Yearly { get; init; }

    public PlanInfo OneOff { get; init; }

    public PlanInfo UltimatePersonalAlternative { get; init; }

    public PlanInfo YearlyAlternative { get; init; }

    public string DiscountCode { get; init; }

    public string FirstStep { get; init; } = "Features";
}
