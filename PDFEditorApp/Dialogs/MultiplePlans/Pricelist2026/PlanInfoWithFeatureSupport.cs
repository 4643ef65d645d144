/*
 * Plan info extended with included and excluded feature lists for the pricelist cards. The
 * constructor sets both to empty sequences, so a plan built without an object initializer still
 * exposes empty lists. The init-only setters let the creator supply the real lists once, at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using PDFEditorApp.Dialogs.MultiplePlans.Features;
using PDFEditorApp.Dialogs.MultiplePlans.Plans;
using MSAppNS.WebServices;

namespace PDFEditorApp.Dialogs.MultiplePlans.Pricelist2026;

public class PlanInfoWithFeatureSupport : PdfExtraPlanInfo, IPlanInfoWithFeatureSupport
{
    public PlanInfoWithFeatureSupport(
        PdfExtraPricingPlan id,
        Plan plan,
        string inApp,
        bool isTrialAvailable,
        Currency currency) :
        base(id, plan, inApp, isTrialAvailable, currency)
    {
        this.IncludedFeatures = Enumerable.Empty<PdfExtraFeatureViewModel>();
        this.ExcludedFeatures = Enumerable.Empty<PdfExtraFeatureViewModel>();
    }

    public IEnumerable<PdfExtraFeatureViewModel> IncludedFeatures { [UsedImplicitly] get; init; }
    public IEnumerable<PdfExtraFeatureViewModel> ExcludedFeatures { [UsedImplicitly] get; init; }
}
