/*
 * Experimental ribbon tab whose click handler opens a modal tag-manager configuration dialog. The
 * dialog's view model comes from the service locator and is prepared before the window is shown.
 */
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using MSAppNS.DialogServices;
using PDFEditorApp.Controls;
using PDFEditorApp.ViewModels;
namespace PDFEditorApp.Views.Ribbon.Tabs
{
    /// <summary>
    /// Interaction logic for ExperimentalTab.xaml
    /// </summary>
    public partial class ExperimentalTab : LazyPDFExtraFluentRibbonTabItem
    {
        /// <summary>
        /// Static, so every instance of the tab shares this one command object.
        /// </summary>
        public static RoutedCommand ExportDocument = new RoutedCommand();
        private void TestTagManagerOnClick(object sender, RoutedEventArgs e)
        {
            var viewModel = ServiceLocator.Current.GetInstance<PdfExtraTagManagerConfigViewModel>();
            // Called with a null argument before the window is created and bound, so the view
            // model is prepared before the dialog appears.
            viewModel.OnDialogOpened(null);
            var window = new MSAppNS.Dialogs.Views.TestTagManagerConfigDialog() { DataContext = viewModel };
            window.ShowDialog();
        }
    }
}
