using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for PageLayoutGroup.xaml
    /// </summary>
    public partial class PageLayoutGroup : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the page layout group.
        /// </summary>
        public PageLayoutGroup()
        {
            InitializeComponent();
        }
    }
}
