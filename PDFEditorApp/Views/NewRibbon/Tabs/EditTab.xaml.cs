/*
 * Edit ribbon tab that, on selection, loads its lazy content and switches the active document into
 * edit mode. The switch happens only from a view mode or the add-text mode; any other interaction
 * mode is left as it is.
 */
using PDF.Controls;
using PDFEditorApp.Controls;
using PDFCommon;
using PDFCommon.Utils;
namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for EditTab.xaml
    /// </summary>
    public partial class EditTab : LazyPDFExtraFluentRibbonTabItem
    {
        public override void OnSelected()
        {
            EnsureInitialized();
            base.OnSelected();
            if (PDFApplication.ActivePdfDocumentViewModel != null)
            {
                // AddText is listed separately because it is not covered by IsView(); for example,
                // a document in view mode is moved to Edit, while one in another mode keeps its
                // mode.
                if (PDFApplication.ActivePdfDocumentViewModel.InteractionMode.IsView()
                    || PDFApplication.ActivePdfDocumentViewModel.InteractionMode == DocumentViewInteractionMode.AddText)
                {
                    PDFCommands.SwitchEditing.Execute(DocumentViewInteractionMode.Edit,
                        PDFApplication.MainWindow);
                }
            }
        }
    }
}
