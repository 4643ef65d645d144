using PDFEditorApp.Controls;
namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for HomeTab.xaml
    /// </summary>
    public partial class HomeTab : LazyPDFExtraFluentRibbonTabItem
    {
        /// <summary>
        /// Content is created lazily by the base class, so nothing is built here.
        /// </summary>
        public HomeTab()
        {
        }
    }
}
