/*
 * Code-behind for the plans dialog window; it only loads its XAML and implements IDialogWindow.
 */
using MSAppNS;
using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs.MultiplePlans.FaceliftedPlans
{
    /// <summary>
    /// Interaction logic for FaceliftedPlansDialog.xaml
    /// </summary>
    public partial class FaceliftedPlansDialog : TileWindow, IDialogWindow
    {
        public FaceliftedPlansDialog()
        {
            InitializeComponent();
        }
    }
}
