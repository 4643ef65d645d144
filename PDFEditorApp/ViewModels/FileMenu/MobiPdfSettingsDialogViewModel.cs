/*
 * The settings dialog: it shows the file menu's settings page, made when first asked for.
 */
using MSAppNS.Controls.FileMenuWindow.Settings.ViewModels;

namespace PDFEditorApp.ViewModels.FileMenu
{
    public class MobiPdfSettingsDialogViewModel
    {
        private readonly Lazy<FileMenuSettingsViewModel> settings;

        public MobiPdfSettingsDialogViewModel(Func<FileMenuSettingsViewModel> settingsFactory)
        {
            settings = new Lazy<FileMenuSettingsViewModel>(settingsFactory);
        }

        public FileMenuSettingsViewModel Settings => settings.Value;
    }
}
