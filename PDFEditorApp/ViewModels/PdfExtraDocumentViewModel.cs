/*
 * The editor's document: the PDF document model with text recognition, which the main window's
 * recognize-text command performs.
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
        /// Recognizes the text of the document's pages in the given languages.
        /// </summary>
        public void RecognizeText(IReadOnlyList<string> languages)
        {
            PDFCommands.RecognizeText.Execute(languages, Application.Current?.MainWindow);
        }
    }
}
