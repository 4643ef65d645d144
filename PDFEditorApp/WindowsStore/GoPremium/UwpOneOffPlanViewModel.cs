/*
 * A wizard step for the single one-off plan, shown as "Lifetime" for one account. Continue records
 * a premium click and asks UwpUpgrader to buy the plan's in-app product. A Succeeded store status
 * moves the wizard on. If the plan offers a trial it goes to "TrialStarted" with the plan's trial
 * duration and period. Otherwise it goes to "UwpPurchaseSucceeded" with the payment save result
 * and the signed-in alias. Any other status leaves the wizard on this step.
 */
using System;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.Login.AssociateSubscription;
using MSAppNS.Controls.Dialogs.TransitionArguments;
using MSAppNS.Help;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using PDFEditorApp.Dialogs.MultiplePlans.Plans;
using PDFEditorApp.Dialogs.Parameters;
using Prism.Commands;
using QuareFen.MSConnect;

namespace PDFEditorApp.WindowsStore.GoPremium
{
	class UwpOneOffPlanViewModel : OneOffPlanViewModelBase
	{
		/// <summary>
		/// Kept so that Continue can buy the plan's in-app product.
		/// </summary>
		private readonly UwpUpgrader upgrader;
		private readonly IMSConnectService msConnectService;

		public UwpOneOffPlanViewModel(
			IStepTransition stepTransition,
			UwpPdfExtraPlanInfo oneOff,
			UwpUpgrader upgrader,
			IGA4Analytics ga4Analytics,
			string clickedBy,
			GA4UserFlowData userFlowData,
			IMSConnectService msConnectService)
			: base(
				stepTransition,
				oneOff,
				ga4Analytics,
				clickedBy,
				userFlowData)
		{
			// Both services are stored for Continue only, because the base constructor does not
			// take them.
			this.upgrader = upgrader;
			this.msConnectService = msConnectService;
		}

		public override int NumberOfAccounts => 1;
		public override string PlanDisplayName => "Lifetime";

		protected override async void Continue()
		{
			IsBusy = true;

			// The constructor accepts only a UwpPdfExtraPlanInfo as the plan, and this cast
			// depends on that.
			var selectedPlan = (UwpPdfExtraPlanInfo)OneOff;

			// The click is recorded before the purchase, so it is counted even when the purchase
			// is cancelled or fails.
			ga4Analytics.TrackPremiumClicked(userFlowData, selectedPlan.IsTrialAvailable);

			var upgradeResult = await upgrader.Upgrade(selectedPlan.InApp, clickedBy);
			if (upgradeResult.StorePurchaseStatus == Windows.Services.Store.StorePurchaseStatus.Succeeded)
			{
				if (selectedPlan.IsTrialAvailable)
				{
					var transitionArguments = new TrialStartedArguments(selectedPlan.TrialDurationMicrosoftStore,
						selectedPlan.TrialPeriodMicrosoftStore);

					stepTransition.GoToState("TrialStarted", transitionArguments);
				}
				else
				{
					var user = msConnectService.User;
					// If no user is signed in, the success step gets an empty alias rather than a
					// null user's alias.
					string msConnectAlias = user.IsLogged ? user.CurrentAlias : string.Empty;

					var transitionArguments = new AssociationResultArguments(
						upgradeResult.PaymentData.SavePaymentResult, 
						msConnectAlias);

					stepTransition.GoToState("UwpPurchaseSucceeded", transitionArguments);
				}
			}

			// Reached after a non-success status too, so the busy state is cleared whether or not
			// the wizard moved.
			IsBusy = false;
		}
	}
}
