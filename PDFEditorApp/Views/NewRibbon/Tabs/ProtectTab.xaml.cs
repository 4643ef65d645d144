namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for ProtectTab.xaml
    /// </summary>
    public partial class ProtectTab : Controls.LazyPDFExtraFluentRibbonTabItem
    {
        /// <summary>
        /// Content is created lazily by the base class, so this constructor does no work.
        /// </summary>
        public ProtectTab()
        {
            
        }
    }
}
