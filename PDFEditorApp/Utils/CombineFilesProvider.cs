/*
 * Combines PDF files into a new document: from the files the user picks, or from a list given
 * on the command line. The main window builds the combined document.
 */
using PDFCommon;
using Pdf.Localization.Resources;

namespace PDFEditorApp.Utils
{
    public class CombineFilesProvider
    {
        /// <summary>
        /// Asks for the files to combine; picking none does nothing.
        /// </summary>
        public Task Provide(bool fromFileMenu)
        {
            var selector = new MSAppNS.FileDialogs.OpenFileSelector(MSAppNS.MSApplication.Current?.LastUsedDocumentStore ?? new MSAppNS.FileDialogStore());
            if (!selector.TryGetFileNamesFromInitialDirectory(PDFApplication.WindowViewModel.PdfOnlyFileFilter, null, out var fileNames))
                return Task.CompletedTask;

            return Provide(fileNames);
        }

        public Task Provide(IEnumerable<string> filesToCombine)
        {
            var files = filesToCombine.ToList();
            if (files.Count == 0)
                return Task.CompletedTask;

            return PDFApplication.MainWindow.CombineFiles(files);
        }
    }
}
