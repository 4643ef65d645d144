using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for ZoomGroup.xaml
    /// </summary>
    public partial class ZoomGroup : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the zoom group.
        /// </summary>
        public ZoomGroup()
        {
            InitializeComponent();
        }
    }
}
