namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for ViewTab.xaml
    /// </summary>
    public partial class ViewTab : Controls.LazyPDFExtraFluentRibbonTabItem
    {
        /// <summary>
        /// Content is created lazily by the base class, so this constructor does no work.
        /// </summary>
        public ViewTab()
        {
            
        }
    }
}
