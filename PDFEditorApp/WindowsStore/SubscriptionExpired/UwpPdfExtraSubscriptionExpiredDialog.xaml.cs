/*
 * Code-behind for the subscription-expired wizard window; it only loads the XAML, so its behaviour
 * comes from WizardDialogBase and the markup.
 */
using PDFEditorApp.WindowsStore.GoPremium;
using System.Windows;
using System.Windows.Controls;
using QuareFen.Wpf.Controls;
using MSAppNS.Controls.Dialogs;

namespace PDFEditorApp.WindowsStore.SubscriptionExpired
{
	public partial class UwpPdfExtraSubscriptionExpiredDialog : WizardDialogBase
	{
		public UwpPdfExtraSubscriptionExpiredDialog()
		{
			InitializeComponent();
		}
	}
}
