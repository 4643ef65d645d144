namespace PDFEditorApp.Views.FileMenu.Home
{
    /// <summary>
    /// Interaction logic for FeaturesViewHome.xaml
    /// </summary>
    public partial class FeaturesViewHome
    {
        /// <summary>
        /// Layout is defined entirely in XAML.
        /// </summary>
        public FeaturesViewHome()
        {
            InitializeComponent();
        }
    }
}
