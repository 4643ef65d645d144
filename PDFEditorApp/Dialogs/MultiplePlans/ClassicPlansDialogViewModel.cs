/*
 * The classic plans dialog: the facelifted dialog's Ultimate, Premium and Lifetime plans (yearly
 * or monthly where the configuration adds the alternatives), priced from the classic in-apps, with
 * no Teams plan.
 */
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using PDFEditorApp.Dialogs.MultiplePlans.FaceliftedPlans;
using PDFEditorApp.InApps;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;

namespace PDFEditorApp.Dialogs.MultiplePlans
{
    internal class ClassicPlansDialogViewModel : FaceliftedPlansDialogViewModel
    {
        public ClassicPlansDialogViewModel(IPdfExtraUpgrader upgrader, IWpfPdfExtraMultiInAppsProvider inAppsProvider,
            IPricingInfoService pricingInfoService, ITrialAvailability trialAvailability, IApplicationMode applicationMode,
            IGA4Analytics ga4Analytics, IDialogsService dialogsService, ITelemetry telemetry, ILogger logger)
            : base(upgrader, inAppsProvider, pricingInfoService, trialAvailability, applicationMode, ga4Analytics, dialogsService, telemetry, logger)
        {
        }

        protected override string ScreenName => "MultiplePlansDialog";

        protected override IDictionary<string, string> GetInApps(IWpfPdfExtraMultiInAppsProvider inAppsProvider)
        {
            return inAppsProvider.GetMultiplePlansInApps();
        }
    }
}
