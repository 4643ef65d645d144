/*
 * Ribbon tab that, when picked, sends ShowObjectProperties to the main window.
 */
using PDFCommon.Utils;
using PDFEditorApp.Controls;
using System.Windows;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class AnnotateTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public AnnotateTab() : base()
        {
            this.InitializeComponent();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Without an active document there is no object to show, so the command is skipped.
            if (PDFCommon.PDFApplication.ActivePdfDocumentViewModel != null)
                PDFCommon.PDFCommands.ShowObjectProperties.Execute(null, PDFCommon.PDFApplication.MainWindow);
        }
    }
}
