using MSAppNS.DialogServices;

namespace PDFEditorApp.Views.FileMenu.Home
{
    public partial class ToolsDialog : MSAppNS.TileWindow, IDialogWindow
    {
        /// <summary>
        /// Implements IDialogWindow so the dialog service can host it; layout is in XAML.
        /// </summary>
        public ToolsDialog()
        {
            InitializeComponent();
        }
    }
}
