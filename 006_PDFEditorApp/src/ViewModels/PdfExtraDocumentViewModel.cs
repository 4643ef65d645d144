/*
 * The editor's document: the PDF document model with the editor's redaction choice and text
 * recognition, which the main window's recognize-text command performs.
 */
using System.Windows;
using MSAppNS.Banderols.UI;
using MSAppNS.Utils;
using MSAppNS.ViewModels;
using OfficeSuite.MSConnect.FileTransfer;
using PDFCommon;
using PDFCommon.ViewModels;
using PDFEditorApp.Dialogs;

namespace PDFEditorApp.ViewModels
{
    public class PdfExtraDocumentViewModel : PdfDocumentViewModel
    {
        private readonly IPdfEditorDialogService dialogService;
        private readonly IBanderolsViewModel banderolsViewModel;
        private readonly Func<IDataShareService> dataShareService;

        public PdfExtraDocumentViewModel(DocumentViewModelDependencies dependencies, IPdfEditorDialogService dialogService,
            IBanderolsViewModel banderolsViewModel, Func<IDataShareService> dataShareService)
            : base(dependencies)
        {
            this.dialogService = dialogService;
            this.banderolsViewModel = banderolsViewModel;
            this.dataShareService = dataShareService;
        }

        /// <summary>
        /// Set when the user saves to apply the redactions marked in the document.
        /// </summary>
        public bool ShouldApplyRedact { get; set; }

        /// <summary>
        /// Recognizes the text of the document's pages in the given languages.
        /// </summary>
        public void RecognizeText(IReadOnlyList<string> languages)
        {
            PDFCommands.RecognizeText.Execute(languages, Application.Current?.MainWindow);
        }
    }
}
