/*
 * Ribbon tab that, when picked, switches the active document to Edit mode if it is in a view mode
 * or in the crop-area toolbar mode.
 */
using PDF.Controls;

using PDFCommon;
using PDFCommon.Utils;

using PDFEditorApp.Controls;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class EditPDFTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public EditPDFTab() : base()
        {
            this.InitializeComponent();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            if (PDFApplication.ActivePdfDocumentViewModel != null)
            {
                // Any other interaction mode is left unchanged, so an editing tool that is already
                // active is not replaced.
                if (PDFApplication.ActivePdfDocumentViewModel.InteractionMode.IsView() ||
                    PDFApplication.ActivePdfDocumentViewModel.InteractionMode == DocumentViewInteractionMode.MoveCropAreaToolbar)
                    PDFCommands.SwitchEditing.Execute(DocumentViewInteractionMode.Edit, PDFApplication.MainWindow);
            }
        }
    }
}
