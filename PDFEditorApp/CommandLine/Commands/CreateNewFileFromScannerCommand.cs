/*
 * Builds a new document from scanned image files. It opens the create-from-scanner progress dialog
 * with the source files and DPI values. When the dialog reports back, the main window is closed on
 * failure; otherwise, if text recognition was requested, the locked-feature gate is checked and
 * recognition runs on the active document with the given languages.
 */
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.Dialogs.Results;
using PDFCommon;
using PDFCommon.CommandLine.Commands;
using System.Collections.Generic;
using System.Threading.Tasks;
using MSAppNS;
using PDFEditorApp.ViewModels;
using MSAppNS.LockedFeatures;
using MSAppNS.Utils.Analytics;

namespace PDFEditorApp.CommandLine.Commands
{
    class CreateNewFileFromScannerCommand : CreateNewFileCommand
    {
        private readonly IEnumerable<string> sourceFiles;
        private readonly double horizontalDpi;
        private readonly double verticalDpi;
        private readonly IReadOnlyList<string> languages;
        private bool shouldRecognizeText;

        public CreateNewFileFromScannerCommand(PDFMainWindow window,
            IEnumerable<string> sourceFiles,
            double horizontalDpi,
            double verticalDpi,
            bool shouldRecognizeText,
            IReadOnlyList<string> languages)
           : base(window)
        {
            this.sourceFiles = sourceFiles;
            this.horizontalDpi = horizontalDpi;
            this.verticalDpi = verticalDpi;
            this.shouldRecognizeText = shouldRecognizeText;
            this.languages = languages;
        }

        protected override Task Create()
        {
            PdfEditorDialogService dialogService = new PdfEditorDialogService();
            // DPI values are passed unchanged; the factory supplies 0 for one that was not given
            // on the command line.
            dialogService.ShowCreateFileFromScannerProgressDialog(new CreateFileFromImageParameters(sourceFiles, horizontalDpi, verticalDpi), OnScannerDialogClosed);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns false only when the locked-feature dialog was shown and the user chose not to
        /// continue. When no dialog was needed, recognition goes ahead.
        /// </summary>
        private static bool CheckLockedFeatureRecognizeText()
        {
            var result = MSApplication.Current.LockedFeaturesDialogService.ShowLockedFeatureDialogIfNeeded("Recognize Text", null, TriggeredBySource.Welcome);
            
            if (result.IsDisplayed && !result.Continue)
            {
                return false;
            }

            return true;
        }

        private void OnScannerDialogClosed(MSAppNS.DialogServices.IDialogResult ir)
        {
            // A result of another type, or a successful one, takes the recognition branch.
            if (ir is CreateFileFromImageResult result && !result.IsSuccessful)
            {
                window.Close();
            }
            else
            {
                if (shouldRecognizeText)
                {
                    // Recognition targets whichever document is active when the callback runs; if
                    // that is not a PdfExtraDocumentViewModel, nothing happens.
                    if (CheckLockedFeatureRecognizeText())
                    {
                        (PDFApplication.ActivePdfDocumentViewModel as PdfExtraDocumentViewModel)?.RecognizeText(languages);
                    }
                }
            }
        }
    }
}
