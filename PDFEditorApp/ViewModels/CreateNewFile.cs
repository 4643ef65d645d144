/*
 * Creating new documents from the home tools list and the window's create commands: a blank page,
 * pictures, the clipboard picture, or Office documents that the editor converts as it opens them.
 */
using PDFCommon;
using PDFEditorApp.CommandLine.Commands;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Parameters;
using Pdf.Localization.Resources;

namespace PDFEditorApp.ViewModels
{
    /// <summary>
    /// Static helpers behind both the home tools list and the window's create commands; each call
    /// starts the work and returns without reporting an outcome.
    /// </summary>
    internal static class CreateNewFile
    {
        /// <summary>
        /// An A4 page, in points.
        /// </summary>
        private const double BlankPageWidth = 595;
        /// <summary>
        /// Together with the width this gives a portrait page (595 wide by 842 high), which the
        /// blank-page command receives as its size.
        /// </summary>
        private const double BlankPageHeight = 842;

        /// <summary>
        /// Builds the blank-page command around the main window and the app's locked-features
        /// dialog service, then runs it at once; the command is not kept.
        /// </summary>
        public static void WithBlankPage()
        {
            new CreateNewFileWithBlankPageCommand(PDFApplication.MainWindow, BlankPageWidth, BlankPageHeight,
                MSAppNS.MSApplication.Current.LockedFeaturesDialogService).Execute();
        }

        public static void FromClipboard()
        {
            new PdfEditorDialogService().ShowCreateFileFromClipboardProgressDialog(null, null);
        }

        public static void FromImages()
        {
            // Builds one pattern list from the format list: for formats ".png" and ".jpg" this
            // gives "*.png;*.jpg". An empty format list leaves just "*".
            var patterns = "*" + string.Join(";*", PDFApplication.SupportedImageFormats);
            // The filter uses "label|patterns" form with the patterns as their own label. Picked
            // pictures pass 0 for both numbers, whereas the scanner passes its 300 dpi. Nothing
            // happens when no files come back.
            if (TryPickFiles(patterns + "|" + patterns, out var files))
                new PdfEditorDialogService().ShowCreateFileFromScannerProgressDialog(new CreateFileFromImageParameters(files, 0, 0), null);
        }

        /// <summary>
        /// Because this is async void, callers return at once. The files open one after another,
        /// and each open is awaited before the next starts.
        /// </summary>
        public static async void FromOfficeDocuments()
        {
            if (TryPickFiles(PdfStrings.CreatePdfSupportedExtensions, out var files))
            {
                foreach (var file in files)
                {
                    await ((PDFEditorWindow)PDFApplication.MainWindow).OpenOrRecoverLocalFile(file, ExtraAction.None);
                    // Counted once per file, after that file's open finishes without throwing.
                    CommonServiceLocator.ServiceLocator.Current.GetInstance<Utils.RateUsProcessor>().ProcessSuccessfulConversion();
                }
            }
        }

        /// <summary>
        /// Uses the app's last used document store, or a new store when the app or that store is
        /// null. Callers act only when this returns true.
        /// </summary>
        private static bool TryPickFiles(string filter, out string[] files)
        {
            var selector = new MSAppNS.FileDialogs.OpenFileSelector(MSAppNS.MSApplication.Current?.LastUsedDocumentStore ?? new MSAppNS.FileDialogStore());
            return selector.TryGetFileNamesFromInitialDirectory(filter, null, out files);
        }
    }

    public partial class FeaturesListViewModel
    {
        /// <summary>
        /// Each list entry publishes the tools-dialog-closed event first, so its subscribers hear
        /// of it before any picker or progress dialog opens.
        /// </summary>
        private void CreateBlankDocument()
        {
            messenger.GetEvent<PubSubEvents.ToolsDialogClosedEvent>().Publish();
            CreateNewFile.WithBlankPage();
        }

        private void CreateFromImage()
        {
            messenger.GetEvent<PubSubEvents.ToolsDialogClosedEvent>().Publish();
            CreateNewFile.FromImages();
        }

        private void CreateFromClipboard()
        {
            messenger.GetEvent<PubSubEvents.ToolsDialogClosedEvent>().Publish();
            CreateNewFile.FromClipboard();
        }

        private void ConvertFromOfficeDocuments()
        {
            messenger.GetEvent<PubSubEvents.ToolsDialogClosedEvent>().Publish();
            CreateNewFile.FromOfficeDocuments();
        }
    }

    public partial class PdfExtraWindowViewModel
    {
        /// <summary>
        /// Resolved from the service locator on every read; nothing is cached.
        /// </summary>
        private QuareFen.Core.Contracts.Interfaces.ILogger logger => CommonServiceLocator.ServiceLocator.Current.GetInstance<QuareFen.Core.Contracts.Interfaces.ILogger>();

        /// <summary>
        /// Unlike the tools list entries, the window commands publish no tools-dialog-closed event
        /// before they start.
        /// </summary>
        private void CreateWithBlankPage() => CreateNewFile.WithBlankPage();

        private void CreateFromImage() => CreateNewFile.FromImages();

        private void CreateFromClipboard() => CreateNewFile.FromClipboard();

        private void CreateFromOfficeDocument() => CreateNewFile.FromOfficeDocuments();
    }
}
