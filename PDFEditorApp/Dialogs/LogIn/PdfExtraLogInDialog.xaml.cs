/*
 * Code-behind for a wizard login dialog whose close request is decided by its view model's
 * CanClose when that view model is the DataContext, and closes freely otherwise.
 */
using System.Windows;
using System.Windows.Controls;

using MSAppNS.Controls.Dialogs;

using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs.LogIn
{
    /// <summary>
    /// Interaction logic for PdfExtraLogInDialog.xaml
    /// </summary>
    public partial class PdfExtraLogInDialog : WizardDialogBase, IDialogWindow
    {
        public PdfExtraLogInDialog()
        {
            this.InitializeComponent();
        }

        protected override bool CanClose()
        {
            // The outcome is stored in IsCancel as well as returned.
            return IsCancel = this.CanCloseDialog();
        }

        private bool CanCloseDialog()
        {
            return (this.DataContext as PdfExtraLogInDialogViewModel)?.CanClose() ?? true;
        }
    }
}
