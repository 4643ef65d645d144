using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for OcrGroup.xaml
    /// </summary>
    public partial class OcrGroup : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the OCR group.
        /// </summary>
        public OcrGroup()
        {
            InitializeComponent();
        }
    }
}
