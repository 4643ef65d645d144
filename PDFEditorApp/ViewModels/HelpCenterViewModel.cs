/*
 * View model for the help centre. It picks the help URLs for the UI language and exposes two
 * commands: one opens a link, the other shows the default-app dialog.
 */
using Microsoft.Win32;
using MSAppNS.Localization;
using MSAppNS.Utils;
using OfficeSuite.TagManager.HelpCenter;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.TagManager.Configurations;
using Prism.Commands;
using System.Windows.Input;

namespace PDFEditorApp.ViewModels
{
    public class HelpCenterViewModel
    {
        public HelpCenterViewModel(IHelpCenterConfigProvider helpCenterConfigProvider, IUILanguageStore languageStore, PdfEditorDialogService dialogService)
        {
            string langCode = languageStore.GetLanguage().LangCode;
            // When the stored language has no code, the thread's UI culture name, such as en-US,
            // is used to look up the configuration.
            if (string.IsNullOrEmpty(langCode))
                langCode = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            Urls = helpCenterConfigProvider.GetHelpCenterConfig(langCode);

            // The link string comes from the view as the command parameter and is opened through
            // UriUtils.OpenSafe.
            OpenLinkCommand = new DelegateCommand<string>((string link) => UriUtils.OpenSafe(link));
            DefaultAppCommand = new DelegateCommand(() => dialogService.ShowDefaultAppDialog(new DefaultAppDialogParameters("HelpSection", false)));
        }

        public HelpCenterConfiguration Urls { get; }
        public ICommand OpenLinkCommand { get; }
        public ICommand DefaultAppCommand { get; }
    }
}
