/*
 * Form ribbon tab that, on selection, loads its lazy content and then enters form editing. This
 * happens only when the application mode reports form editing as supported and FormEdit can
 * currently execute against the main window.
 */
using MSAppNS.AppMode;
using CommonServiceLocator;
using PDF.Controls;
using PDFEditorApp.Controls;
using PDFCommon;
using PDFCommon.Utils;
namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for FormTab.xaml
    /// </summary>
    public partial class FormTab : LazyPDFExtraFluentRibbonTabItem
    {
        private IApplicationMode applicationMode;
        public FormTab()
        {
            // Resolved once at construction, so the service locator must already be configured
            // when the tab is created.
            applicationMode = ServiceLocator.Current.GetInstance<IApplicationMode>();
        }
        public override void OnSelected()
        {
            EnsureInitialized();
            base.OnSelected();
            if (applicationMode.IsEditFormsPdfSupported)
            {
                // Checking CanExecute first keeps Execute from running while the command is
                // disabled in the current state.
                if (PDFCommands.FormEdit.CanExecute(null, PDFApplication.MainWindow))
                {
                    PDFCommands.FormEdit.Execute(null, PDFApplication.MainWindow);
                }
            }
        }
    }
}
