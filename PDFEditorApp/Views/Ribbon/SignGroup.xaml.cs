using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for SignGroup.xaml
    /// </summary>
    public partial class SignGroup : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the sign group.
        /// </summary>
        public SignGroup()
        {
            InitializeComponent();
        }
    }
}
