/*
 * The view model for the prompt shown when a locked feature is used. On creation it records a
 * premium-hint-shown event, with flow data tagged by the feature id and the LockedFeature source.
 * Continue sets IsContinued and asks to close. Upgrade asks to close, records a hint click with
 * the time elapsed since creation, then opens the go-premium dialog with the same flow data. The
 * view watches PerformClose to close itself.
 */
using System;
using System.Windows.Input;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.LockedFeatures;
using MSAppNS.Utils.Analytics;
using Prism.Commands;
using Prism.Mvvm;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Utils;
using PDFEditorApp.Dialogs;
using PDFEditorApp.WindowsStore.GoPremium;

namespace PDFEditorApp.WindowsStore.LockedFeatures
{
	public class LockedFeaturePromptViewModel : BindableBase, IContinuable
	{
		private readonly bool isTrialAvailable;
		private readonly IGA4Analytics ga4Analytics;
		private readonly GA4UserFlowData userFlowData;
		private bool performClose;
		/// <summary>
		/// Captured when the object is built, so the click event measures how long the prompt
		/// existed before Upgrade was pressed.
		/// </summary>
		private readonly DateTime timeOfCreationUtc = DateTime.UtcNow;

		public LockedFeaturePromptViewModel(
			LockedFeatureViewModel lockedFeature,
			IGA4Analytics ga4Analytics,
			ITrialAvailability trialAvailability,
			IApplicationMode applicationMode)
		{
			LockedFeature = lockedFeature;
			// Trial availability is read once, so the shown event and the clicked event report the
			// same value.
			isTrialAvailable = trialAvailability.IsTrialAvailable;
			this.ga4Analytics = ga4Analytics;
			userFlowData = new GA4UserFlowData(LockedFeature.FeatureId, TriggeredBySource.LockedFeature);
			ga4Analytics.TrackPremiumHintShown(userFlowData, isTrialAvailable);
		}

		public LockedFeatureViewModel LockedFeature { get; }
		/// <summary>
		/// Each read of this property builds a new command object.
		/// </summary>
		public ICommand UpgradeNowCommand => new DelegateCommand(UpgradeNow);

		public ICommand ContinueCommand => new DelegateCommand(
			() =>
			{
				IsContinued = true;
				PerformClose = true;
			});

		/// <summary>
		/// Stays false when the prompt closes through Upgrade, so callers can tell Continue apart
		/// from an upgrade.
		/// </summary>
		public bool IsContinued { get; private set; }

		public bool PerformClose
		{
			get => performClose;
			// SetProperty raises PropertyChanged only when the value changes, so a second request
			// to close raises nothing.
			protected set => SetProperty(ref performClose, value);
		}

		private void UpgradeNow()
		{
			PerformClose = true;
			// The hint click is recorded before the go-premium dialog opens.
			ga4Analytics.TrackPremiumHintClicked(userFlowData,
				isTrialAvailable,
				timeOfCreationUtc.SinceUtcNow());
			new PdfEditorDialogService().ShowUwpGoPremiumDialog(new UwpPdfExtraGoPremiumParameters(LockedFeature.FeatureId, userFlowData, null));
		}
	}
}
