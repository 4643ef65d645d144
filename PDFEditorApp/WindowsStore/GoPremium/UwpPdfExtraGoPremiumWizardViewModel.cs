/*
 * The Store edition's go-premium wizard: it loads the Store plans, then shows the features step
 * for the feature that asked, the one-off plan's step, and the purchase or trial outcome a step
 * moves to.
 */
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices;
using MSAppNS.TagManager.Providers;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using MSAppNS.WindowsStore.GoPremiumUWP.UwpPurchase;
using MSAppNS.WindowsStore.GoPremiumUWP.UwpTrial;
using PDFEditorApp.TagManager.Configurations;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;

namespace PDFEditorApp.WindowsStore.GoPremium
{
	/// <summary>
	/// Opens on the "Features" step; the other steps are built by id through CreateStepViewModel
	/// when the wizard moves to them.
	/// </summary>
	public class UwpPdfExtraGoPremiumWizardViewModel : UwpPdfExtraGoPremiumWizardViewModelBase
	{
		private UwpPdfExtraGoPremiumParameters parameters;

		public UwpPdfExtraGoPremiumWizardViewModel(ILogger logger, ITrialAvailability trialAvailability, IGA4Analytics ga4Analytics,
			IMSConnectService msConnectService, IMicrosoftStore store, IUwpInAppsConfigProvider inAppsConfigProvider, UwpUpgrader upgrader,
			IGeneralPremiumFeatures premiumFeatures, ITagManagerBoolProvider tagManagerBoolProvider)
			: base(logger, trialAvailability, ga4Analytics, msConnectService, store, inAppsConfigProvider, upgrader, premiumFeatures, tagManagerBoolProvider)
		{
		}

		/// <summary>
		/// The parameters are stored first so that the step factory can read them. InitializeAddOns
		/// must finish before the first step is built, because that step reads Ultimate, Premium
		/// and OneOff. Parameters of any other type become null, so the steps get a null feature id
		/// and flow data.
		/// </summary>
		public override async void OnDialogOpened(IDialogParameters dialogParameters)
		{
			parameters = dialogParameters as UwpPdfExtraGoPremiumParameters;
			await InitializeAddOns();
			InitializeFirstStep("Features");
		}

		/// <summary>
		/// Step ids are plain strings matched exactly; any other id throws ArgumentException. The
		/// outcome steps take only the wizard and null, while the features and one-off steps also
		/// get the feature id and flow data of the opening parameters.
		/// </summary>
		protected override IWizardStep CreateStepViewModel(string stepId) => stepId switch
		{
			"Features" => new UwpFeaturesViewModel(this, premiumFeatures, new PlansInfos(Ultimate, Premium, OneOff), trialAvailability,
				ga4Analytics, logger, parameters?.FeatureId, parameters?.UserFlowData, upgrader, "GoPremium", msConnectService),
			"OneOffPlan" => new UwpOneOffPlanViewModel(this, new UwpPdfExtraPlanInfo(OneOff.InApp, OneOff.IsTrialAvailable, 0, null), upgrader,
				ga4Analytics, parameters?.FeatureId, parameters?.UserFlowData, msConnectService),
			"UwpPurchaseSucceeded" => new UwpPurchaseSucceededViewModel(this, null),
			"TrialStarted" => new UwpTrialStartedViewModel(this, null),
			_ => throw new ArgumentException("Not supported step"),
		};
	}
}
