/*
 * The editor's application-wide resources: the side bars, compressed-name suffix, help drop-down,
 * search template, icons and price-control styles that the code looks up by key. Each help drop-down
 * binds to the help center view model from the container when it is shown.
 */
using System.Windows;
using CommonServiceLocator;
using PDFEditorApp.ViewModels;

namespace PDFEditorApp
{
    public partial class ApplicationResources : ResourceDictionary
    {
        public ApplicationResources()
        {
            InitializeComponent();
        }

        private void OnHelpLoaded(object sender, RoutedEventArgs e) =>
            ((FrameworkElement)sender).DataContext = ServiceLocator.Current.GetInstance<HelpCenterViewModel>();
    }
}
