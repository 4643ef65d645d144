/*
 * Drives the subscription-expired wizard. When opened, it awaits InitializeAddOns and then starts
 * at the "SubscriptionExpired" step. CreateStepViewModel turns each step id into a new view model.
 * The expired step gets the base's Ultimate, Premium and OneOff plans. The other ids become result
 * steps for a purchase success, a failed or foreign association, and a trial start.
 */
using MSAppNS.WindowsStore;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.MultiplePlans;
using PDFEditorApp.Dialogs.MultiplePlans.AbTestDesigns;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.WindowsStore.GoPremium;
using PDFEditorApp.TagManager.Configurations;
using System;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.DialogServices;
using QuareFen.MSConnect;
using MSAppNS;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Help;
using MSAppNS.TagManager;
using MSAppNS.TagManager.Providers;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using MSAppNS.WindowsStore.GoPremiumUWP.UwpPurchase;
using MSAppNS.WindowsStore.GoPremiumUWP.UwpTrial;

namespace PDFEditorApp.WindowsStore.SubscriptionExpired
{
	public class UwpPdfExtraSubscriptionExpiredWizardViewModel :
		UwpPdfExtraGoPremiumWizardViewModelBase
	{
		/// <summary>
		/// Used only by the association-failure step.
		/// </summary>
		private readonly HelpCenter helpCenter;

		public UwpPdfExtraSubscriptionExpiredWizardViewModel(
			ILogger logger,
			ITrialAvailability trialAvailability,
			IGA4Analytics ga4Analytics,
			IMSConnectService msConnectService,
			IMicrosoftStore store,
			IUwpInAppsConfigProvider inAppsConfigProvider,
			UwpUpgrader upgrader,
			IGeneralPremiumFeatures premiumFeatures,
			ITagManagerBoolProvider tagManagerBoolProvider,
			HelpCenter helpCenter)
			: base(
				logger,
				trialAvailability,
				ga4Analytics,
				msConnectService,
				store,
				inAppsConfigProvider,
				upgrader,
				premiumFeatures,
				tagManagerBoolProvider)
		{
			this.helpCenter = helpCenter;
		}

		public PaywallDesignParameters DesignParameters { get; } = new PaywallDesignParameters();

		/// <summary>
		/// The first step is created only after InitializeAddOns has finished, because the await
		/// comes first.
		/// </summary>
		public override async void OnDialogOpened(IDialogParameters parameters)
		{
			await InitializeAddOns();
			InitializeFirstStep("SubscriptionExpired");
		}

		protected override IWizardStep CreateStepViewModel(string stepId)
		{
			IWizardStep viewModel;

			switch (stepId)
			{
				case "SubscriptionExpired":
					// The plans are read from the base at the moment the step is created, so they
					// reflect whatever InitializeAddOns set up.
					var plansInfos = new PlansInfos(
						Ultimate,
						Premium,
						OneOff);

					viewModel = new UwpSubscriptionExpiredViewModel(
						this,
						premiumFeatures,
						plansInfos,
						trialAvailability,
						ga4Analytics,
						logger,
						upgrader,
						msConnectService);
					break;
				case "UwpPurchaseSucceeded":
					viewModel = new UwpPurchaseSucceededViewModel(this, null);
					break;
				// Both association failures share one view model type, which receives the same
				// logger and help center.
				case "AssociateSubscriptionFailed":
				case "PurchaseAssociatedToAnotherUser":
					viewModel = new UwpPdfExtraAssociateSubscriptionFailedViewModel(
						this,
						null,
						logger,
						helpCenter);
					break;
				case "TrialStarted":
					viewModel = new UwpTrialStartedViewModel(this, null);
					break;
				default:
					// Any id not listed here, for example "OneOffPlan", throws instead of
					// producing a step.
					throw new ArgumentException("Not supported step");
			}
			return viewModel;
		}
	}
}
