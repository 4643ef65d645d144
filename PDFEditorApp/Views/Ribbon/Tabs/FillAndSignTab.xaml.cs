/*
 * Ribbon tab with no behaviour of its own beyond loading its XAML over the shared tab base.
 */
using PDFEditorApp.Controls;
using System.Windows;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class FillAndSignTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public FillAndSignTab() : base()
        {
            this.InitializeComponent();
        }
    }
}
