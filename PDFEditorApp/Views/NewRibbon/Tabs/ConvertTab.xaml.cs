using System.Windows;
using PDFEditorApp.Controls;
namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for ConvertTab.xaml
    /// </summary>
    public partial class ConvertTab : LazyPDFExtraFluentRibbonTabItem
    {
        /// <summary>
        /// Content is created lazily by the base class, so nothing is built here.
        /// </summary>
        public ConvertTab()
        {
        }
    }
}
