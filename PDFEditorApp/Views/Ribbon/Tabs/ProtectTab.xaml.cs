using PDFEditorApp.Controls;
using System.Windows;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class ProtectTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public ProtectTab() : base()
        {
            this.InitializeComponent();
        }
    }
}
