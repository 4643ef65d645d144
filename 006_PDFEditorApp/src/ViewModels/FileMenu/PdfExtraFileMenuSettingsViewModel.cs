/*
 * The editor's settings page of the file menu; the print dialog reads the page last created.
 */
using MSAppNS.AppMode;
using MSAppNS.Controls.FileMenuWindow.Settings.ViewModels;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using QuareFen.MSConnect;

namespace PDFEditorApp.ViewModels.FileMenu
{
    public class PdfExtraFileMenuSettingsViewModel : FileMenuSettingsViewModel
    {
        public PdfExtraFileMenuSettingsViewModel(bool enableReceiveNotificationsOption, IApplicationMode applicationMode,
            IMSConnectService msConnectService, ISharedSettingsRepository sharedSettingsRepository,
            IApplicationSettingsRepository applicationSettingsRepository, INavigationAnalyticsTracker navigationAnalyticsTracker)
            : base(enableReceiveNotificationsOption)
        {
            Instance = this;
        }

        public static PdfExtraFileMenuSettingsViewModel Instance { get; private set; }
    }
}
