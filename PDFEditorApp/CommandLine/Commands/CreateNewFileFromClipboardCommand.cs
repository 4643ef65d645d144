/*
 * When the base command's create step runs, shows the create-from-clipboard progress dialog and
 * closes the main window if the dialog reports an unsuccessful result.
 */
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Results;
using PDFCommon;
using PDFCommon.CommandLine.Commands;
using System.Threading.Tasks;

namespace PDFEditorApp.CommandLine.Commands
{
    public class CreateNewFileFromClipboardCommand : CreateNewFileCommand
    {
        public CreateNewFileFromClipboardCommand(PDFMainWindow window)
            : base(window)
        {
        }

        protected override Task Create()
        {
            return CreateFromClipboard();
        }

        private Task CreateFromClipboard()
        {
            var pdfDialogService = new PdfEditorDialogService();

            // No parameters are passed. Results of another type, or successful ones, leave the
            // window open. The task returned below is already complete and does not follow the
            // dialog.
            pdfDialogService.ShowCreateFileFromClipboardProgressDialog(null, ir =>
            {
                if (ir is CreateFileFromImageResult result && !result.IsSuccessful)
                {
                    window.Close();
                }
            });

            return Task.CompletedTask;
        }
    }
}
