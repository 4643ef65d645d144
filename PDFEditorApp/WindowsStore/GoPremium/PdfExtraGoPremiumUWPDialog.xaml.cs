/*
 * Code-behind for a wizard dialog built on WizardDialogBase; its only code is the constructor,
 * which loads the window's XAML layout.
 */
using PDFEditorApp.Dialogs;
using PDFEditorApp.WindowsStore.GoPremium;
using System.Windows;
using System.Windows.Controls;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Help;
using MSAppNS.TagManager;
using MSAppNS.TagManager.Providers;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;

namespace PDFEditorApp.WindowsStore.GoPremium
{
	public partial class PdfExtraGoPremiumUWPDialog : WizardDialogBase
	{
		/// <summary>
		/// Wizard window for the upgrade flow.
		/// </summary>
		public PdfExtraGoPremiumUWPDialog()
		{
			// Builds the element tree from the XAML, so named elements stay null until this call
			// returns.
			InitializeComponent();
		}
	}
}
