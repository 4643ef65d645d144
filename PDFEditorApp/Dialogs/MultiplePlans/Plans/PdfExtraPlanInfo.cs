/*
 * A plan offered in the plans dialogs: which plan it is, its price data from the pricing service,
 * the in-app that buys it, and whether it starts with a trial.
 */
using MSAppNS.WebServices;
using PDFEditorApp.Dialogs.MultiplePlans.Features;

namespace PDFEditorApp.Dialogs.MultiplePlans.Plans
{
    public enum PdfExtraPricingPlan
    {
        yearly,
        yearlyAlternative,
        ultimatePersonal,
        ultimatePersonalAlternative,
        one_off,
        teamsYearly,
    }

    public interface IPlanInfoWithFeatureSupport
    {
    }

    public class PdfExtraPlanInfo
    {
        public PdfExtraPlanInfo(PdfExtraPricingPlan id, Plan plan, string inApp, bool isTrialAvailable, Currency currency)
        {
            Id = id;
            Plan = plan;
            InApp = inApp;
            IsTrialAvailable = isTrialAvailable;
            Currency = currency;
        }

        public PdfExtraPricingPlan Id { get; }

        public Plan Plan { get; }

        public string InApp { get; }

        public bool IsTrialAvailable { get; }

        public Currency Currency { get; }
    }
}
