using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for ShareGroup.xaml
    /// </summary>
    public partial class ShareGroup : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the share group.
        /// </summary>
        public ShareGroup()
        {
            InitializeComponent();
        }
    }
}
