using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for RedactGroup.xaml
    /// </summary>
    public partial class RedactGroup : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the redact group.
        /// </summary>
        public RedactGroup()
        {
            InitializeComponent();
        }
    }
}
