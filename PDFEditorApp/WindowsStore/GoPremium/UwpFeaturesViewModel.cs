/*
 * A go-premium wizard step that passes all of its services, plans, analytics data and format
 * string, in the same order, to UwpFeaturesViewModelBase. It changes one behaviour. Picking the
 * one-off plan only sends the shared step transition to the "OneOffPlan" state. The picked
 * PlanInfo is not read here, so that step works out the plan on its own.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Help;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using PDFEditorApp.Dialogs.MultiplePlans;

namespace PDFEditorApp.WindowsStore.GoPremium
{
	class UwpFeaturesViewModel : UwpFeaturesViewModelBase
	{
		/// <summary>
		/// Adds no state of its own, so every field used by the overrides belongs to the base.
		/// </summary>
		public UwpFeaturesViewModel(
			IStepTransition stepTransition,
			IGeneralPremiumFeatures generalPremiumFeatures,
			PlansInfos plansInfos,
			ITrialAvailability trialAvailability,
			IGA4Analytics ga4Analytics,
			ILogger logger,
			string clickedBy,
			GA4UserFlowData userFlowData,
			UwpUpgrader upgrader,
			string dialogTypeFormat,
			IMSConnectService msConnectService)
			: base(
				stepTransition,
				generalPremiumFeatures,
				plansInfos,
				trialAvailability,
				ga4Analytics,
				logger,
				clickedBy,
				userFlowData,
				upgrader,
				dialogTypeFormat,
				msConnectService)
		{
		}

		/// <summary>
		/// In the go-premium wizard the one-off plan has a step of its own.
		/// </summary>
		protected override void PickOneOff(PlanInfo oneOff) => stepTransition.GoToState("OneOffPlan");
	}
}
