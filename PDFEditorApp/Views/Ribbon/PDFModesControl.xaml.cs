using System.Windows.Controls;
namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for PDFModesControl.xaml
    /// </summary>
    public partial class PDFModesControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout for the PDF modes control.
        /// </summary>
        public PDFModesControl()
        {
            InitializeComponent();
        }
    }
}
