using QuareFen.Wpf.Controls.MenuItems;
namespace PDFEditorApp.Views.NewRibbon
{
    /// <summary>
    /// Interaction logic for PdfFileMenuTab.xaml
    /// </summary>
    public partial class PdfFileMenuTab : LazyMenuItem
    {
        /// <summary>
        /// Only loads the XAML layout for the file menu tab.
        /// </summary>
        public PdfFileMenuTab()
        {
            InitializeComponent();
        }
    }
}
