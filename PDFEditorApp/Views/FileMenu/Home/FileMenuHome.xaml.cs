namespace PDFEditorApp.Views.FileMenu.Home
{
    /// <summary>
    /// Interaction logic for FileMenuHome.xaml
    /// </summary>
    public partial class FileMenuHome
    {
        /// <summary>
        /// Layout is defined entirely in XAML.
        /// </summary>
        public FileMenuHome()
        {
            InitializeComponent();
        }
    }
}
