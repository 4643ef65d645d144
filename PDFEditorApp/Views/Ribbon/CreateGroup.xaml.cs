using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for CreateGroup.xaml
    /// </summary>
    public partial class CreateGroup : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the create group.
        /// </summary>
        public CreateGroup()
        {
            InitializeComponent();
        }
    }
}
