/*
 * The first step of the subscription-expired wizard. It reuses UwpFeaturesViewModelBase with fixed
 * values: "GoPremiumExpired" as the click source, flow data "Comparison table" from the side
 * panel, and the dialog format "Go Premium.{0}". On top of that it adds an Activate command that
 * finishes the wizard and then opens the activate-with-key dialog with the same click source.
 */
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.MultiplePlans;
using PDFEditorApp.WindowsStore.GoPremium;
using System.Windows.Input;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.DialogServices;
using QuareFen.MSConnect;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using Prism.Commands;

namespace PDFEditorApp.WindowsStore.SubscriptionExpired
{
	internal class UwpSubscriptionExpiredViewModel :
		UwpFeaturesViewModelBase
	{
		public UwpSubscriptionExpiredViewModel(
			IStepTransition stepTransition,
			IGeneralPremiumFeatures generalPremiumFeatures,
			PlansInfos plansInfos,
			ITrialAvailability trialAvailability,
			IGA4Analytics ga4Analytics,
			ILogger logger,
			UwpUpgrader upgrader,
			IMSConnectService msConnectService)
			: base(
				stepTransition,
				generalPremiumFeatures,
				plansInfos,
				trialAvailability,
				ga4Analytics,
				logger,
				"GoPremiumExpired",
				new GA4UserFlowData("Comparison table", TriggeredBySource.SidePanel),
				upgrader,
				"Go Premium.{0}",
				msConnectService)
		{
		}

		/// <summary>
		/// Matches the step id that the wizard switches on to create this step.
		/// </summary>
		public override string Id => "SubscriptionExpired";
		public ICommand ActivateCommand => new DelegateCommand(GoToActivate);

		private void GoToActivate()
		{
			// The wizard is told to finish before the key dialog is shown, so the two dialogs
			// don't compete.
			stepTransition.Finish();

			new PdfEditorDialogService().ShowActivateWithKeyDialog(new ActivateKeyDialogParameters(clickedBy));
		}
	}
}
