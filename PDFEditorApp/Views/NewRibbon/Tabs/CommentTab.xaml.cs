/*
 * Comment ribbon tab whose selection loads its lazy content, runs base selection handling, then
 * executes the show-object-properties command against the main window when a document is active.
 */
using PDF.Controls;
using PDFEditorApp.Controls;
using PDFCommon;
using PDFCommon.Utils;
namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for CommentTab.xaml
    /// </summary>
    public partial class CommentTab : LazyPDFExtraFluentRibbonTabItem
    {
        public override void OnSelected()
        {
            EnsureInitialized();
            base.OnSelected();
            // With no open document the command is skipped entirely.
            if (PDFApplication.ActivePdfDocumentViewModel != null)
            {
                PDFCommands.ShowObjectProperties.Execute(null, PDFApplication.MainWindow);
            }
        }
    }
}
