/*
 * Base of the Store edition's go-premium wizards: it holds the services the steps use and loads
 * the Ultimate, Premium and one-off plans from the Store in-apps configuration, each with the
 * trial that the trial availability grants for it.
 */
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.TagManager.Providers;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using PDFEditorApp.TagManager.Configurations;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;

namespace PDFEditorApp.WindowsStore.GoPremium
{
	/// <summary>
	/// The services are protected fields so that subclasses can pass them to the steps they build.
	/// The three plans stay null until InitializeAddOns runs.
	/// </summary>
	public abstract class UwpPdfExtraGoPremiumWizardViewModelBase : WizardViewModel
	{
		protected readonly ILogger logger;
		protected readonly ITrialAvailability trialAvailability;
		protected readonly IGA4Analytics ga4Analytics;
		protected readonly IMSConnectService msConnectService;
		protected readonly IMicrosoftStore store;
		protected readonly IUwpInAppsConfigProvider inAppsConfigProvider;
		protected readonly UwpUpgrader upgrader;
		protected readonly IGeneralPremiumFeatures premiumFeatures;
		protected readonly ITagManagerBoolProvider tagManagerBoolProvider;

		/// <summary>
		/// Only stores its arguments; no plan is loaded here.
		/// </summary>
		protected UwpPdfExtraGoPremiumWizardViewModelBase(ILogger logger, ITrialAvailability trialAvailability, IGA4Analytics ga4Analytics,
			IMSConnectService msConnectService, IMicrosoftStore store, IUwpInAppsConfigProvider inAppsConfigProvider, UwpUpgrader upgrader,
			IGeneralPremiumFeatures premiumFeatures, ITagManagerBoolProvider tagManagerBoolProvider)
		{
			this.logger = logger;
			this.trialAvailability = trialAvailability;
			this.ga4Analytics = ga4Analytics;
			this.msConnectService = msConnectService;
			this.store = store;
			this.inAppsConfigProvider = inAppsConfigProvider;
			this.upgrader = upgrader;
			this.premiumFeatures = premiumFeatures;
			this.tagManagerBoolProvider = tagManagerBoolProvider;
		}

		/// <summary>
		/// Set only by InitializeAddOns, so reading these before that call returns null.
		/// </summary>
		protected PlanInfo Ultimate { get; private set; }

		protected PlanInfo Premium { get; private set; }

		protected PlanInfo OneOff { get; private set; }

		/// <summary>
		/// Runs synchronously despite returning a Task: it reads the in-apps configuration once,
		/// builds all three plans and returns an already completed task. An await on it therefore
		/// continues at once. Calling it again re-reads the configuration and replaces every plan.
		/// </summary>
		protected Task InitializeAddOns()
		{
			var config = inAppsConfigProvider.GetUwpInAppsConfig();
			// Ultimate and Premium each ask the trial availability about their own in-app.
			Ultimate = new PlanInfo(config.UltimateInApp, trialAvailability.CanStartTrial(config.UltimateInApp));
			Premium = new PlanInfo(config.PremiumInApp, trialAvailability.CanStartTrial(config.PremiumInApp));
			// The one-off plan is always built with false, and trial availability is not asked
			// about it.
			OneOff = new PlanInfo(config.OneOffInApp, false);
			return Task.CompletedTask;
		}
	}
}
