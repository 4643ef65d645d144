/*
 * The editor's own dialogs that its Store director and tip of the day open.
 */
using PDFEditorApp.Dialogs.Parameters;

namespace PDFEditorApp.Dialogs
{
    public interface IPdfEditorDialogService
    {
        void ShowUwpSubscriptionExpiredDialog();

        void ShowWelcomeDialog();

        void ShowUwpPdfExtraTipOfTheDayDialog(UwpTipOfTheDayDialogParameters parameters);
    }
}
