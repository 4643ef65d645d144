using PDFEditorApp.Controls;
namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for FillAndSignTab.xaml
    /// </summary>
    public partial class FillAndSignTab : LazyPDFExtraFluentRibbonTabItem
    {
        /// <summary>
        /// Content is created lazily by the base class, so nothing is built here.
        /// </summary>
        public FillAndSignTab()
        {
        }
    }
}
