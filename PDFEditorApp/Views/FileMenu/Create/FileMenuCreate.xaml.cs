namespace PDFEditorApp.Views.FileMenu.Create
{
    /// <summary>
    /// Interaction logic for FileMenuCreate.xaml
    /// </summary>
    public partial class FileMenuCreate
    {
        /// <summary>
        /// Layout is defined entirely in XAML.
        /// </summary>
        public FileMenuCreate()
        {
            InitializeComponent();
        }
    }
}
