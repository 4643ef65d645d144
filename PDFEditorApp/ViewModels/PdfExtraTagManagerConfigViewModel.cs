/*
 * The QA dialog of the experimental tab: the tag-manager configurations the editor is running
 * with, read when the dialog opens.
 */
using MSAppNS.DialogServices;
using PDFEditorApp.TagManager;
using PDFEditorApp.TagManager.Configurations;

namespace PDFEditorApp.ViewModels
{
    public class PdfExtraTagManagerConfigViewModel : DialogAware
    {
        private readonly PdfExtraTagManagerConfigProvider configProvider;

        internal PdfExtraTagManagerConfigViewModel(PdfExtraTagManagerConfigProvider configProvider)
        {
            this.configProvider = configProvider;
        }

        public RateUsConfiguration RateUs { get; private set; }

        public InAppsConfiguration InApps { get; private set; }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            RateUs = configProvider.GetRateUsConfiguration();
            InApps = configProvider.GetInAppsConfig();
            RaisePropertyChanged(string.Empty);
        }
    }
}
