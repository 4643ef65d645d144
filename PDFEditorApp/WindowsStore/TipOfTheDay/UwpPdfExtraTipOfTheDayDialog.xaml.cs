/*
 * Holds a tip-of-the-day window that only loads its XAML, and its view model. The view model reads
 * trial availability once and takes a fixed seven-day trial message. When opened with
 * UwpTipOfTheDayDialogParameters, it stores the tip and builds flow data from the tip id tagged as
 * Tips, then records a hint-shown event. The Upgrade command asks to close, records a click with
 * the time since construction, then opens the go-premium dialog with the tip id and the same flow
 * data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Controls.Dialogs.TipOfTheDay;
using MSAppNS.Dialogs.ViewModels;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using PDFEditorApp.Dialogs;
using PDFEditorApp.WindowsStore.GoPremium;
using Prism.Commands;
using CommonServiceLocator;
using MSAppNS.DialogServices;
using PDFEditorApp.Dialogs.Parameters;
using Pdf.Localization.Resources;

namespace PDFEditorApp.WindowsStore.TipOfTheDay
{
	/// <summary>
	/// Interaction logic for UwpPdfExtraTipOfTheDayDialog.xaml
	/// </summary>
	public partial class UwpPdfExtraTipOfTheDayDialog : TileWindow, IDialogWindow
	{
		public UwpPdfExtraTipOfTheDayDialog()
		{
			InitializeComponent();
		}
	}

	public class UwpTipOfTheDayViewModel : AutoCloseOnPremiumViewModel
	{
		private readonly IGA4Analytics ga4Analytics;
		/// <summary>
		/// Set only when the dialog opens, so it is not available until then.
		/// </summary>
		private GA4UserFlowData userFlowData;
		private TipOfTheDayViewModel tipOfTheDay;
		/// <summary>
		/// Measured from construction rather than from opening, so the elapsed time in the click
		/// event includes any wait before the dialog opened.
		/// </summary>
		private readonly DateTime timeOfCreationUtc = DateTime.UtcNow;

		public UwpTipOfTheDayViewModel(
			IGA4Analytics ga4Analytics,
			IApplicationMode applicationMode,
			ITrialAvailability trialAvailability)
			: base(applicationMode)
		{
			IsTrialAvailable = trialAvailability.IsTrialAvailable;
			TrialMessage = PdfStrings.Start7DaysTrialFormalForm;
			this.ga4Analytics = ga4Analytics;
		}

		public override void OnDialogOpened(IDialogParameters parameters)
		{
			// The base's opening logic runs before the tip is stored.
			base.OnDialogOpened(parameters);

			// With any other parameter type, the tip and flow data stay unset and nothing is
			// recorded.
			if (parameters is UwpTipOfTheDayDialogParameters tipOfTheDayParameters)
			{
				TipOfTheDay = tipOfTheDayParameters.TipOfTheDay;
				userFlowData = new GA4UserFlowData(TipOfTheDay.Id, TriggeredBySource.Tips);
				ga4Analytics.TrackPremiumHintShown(userFlowData, IsTrialAvailable);
			}
		}

		public TipOfTheDayViewModel TipOfTheDay
		{
			get => tipOfTheDay;
			set => SetProperty(ref tipOfTheDay, value);
		}

		public bool IsTrialAvailable { get; }
		public string TrialMessage { get; }
		public ICommand UpgradeCommand => new DelegateCommand(Continue);

		private void Continue()
		{
			// Closing is requested first, then the click is recorded, then the go-premium dialog
			// opens.
			PerformClose = true;
			ga4Analytics.TrackPremiumHintClicked(userFlowData,
				IsTrialAvailable,
				timeOfCreationUtc.SinceUtcNow());
			new PdfEditorDialogService().ShowUwpGoPremiumDialog(new UwpPdfExtraGoPremiumParameters(TipOfTheDay.Id, userFlowData, null));
		}
	}
}
