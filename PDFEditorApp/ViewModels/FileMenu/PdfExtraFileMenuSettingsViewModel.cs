/*
 * The editor's settings page of the file menu, with the font new text starts in; the print dialog
 * reads the page last created.
 */
using MSAppNS.AppMode;
using MSAppNS.Controls.FileMenuWindow.Settings.ViewModels;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using PDFCommon.Utils;
using QuareFen.MSConnect;

namespace PDFEditorApp.ViewModels.FileMenu
{
    public class PdfExtraFileMenuSettingsViewModel : FileMenuSettingsViewModel
    {
        public PdfExtraFileMenuSettingsViewModel(bool enableReceiveNotificationsOption, IApplicationMode applicationMode,
            IMSConnectService msConnectService, ISharedSettingsRepository sharedSettingsRepository,
            IApplicationSettingsRepository applicationSettingsRepository, INavigationAnalyticsTracker navigationAnalyticsTracker)
            : base(enableReceiveNotificationsOption, sharedSettingsRepository)
        {
            // Instance points at the most recently constructed page and stays null until one is
            // built. The print dialog relies on that.
            Instance = this;
        }

        public static PdfExtraFileMenuSettingsViewModel Instance { get; private set; }

        /// <summary>
        /// Reads and writes go straight to the settings file through SettingsHelper, so each set is
        /// stored at once. Until a value has been set, reads give the defaults of "Arial" and 12.0.
        /// </summary>
        public string FontFamily
        {
            get => SettingsHelper.NewTextFontFamily;
            set => SettingsHelper.NewTextFontFamily = value;
        }

        public double FontSize
        {
            get => SettingsHelper.NewTextFontSize;
            set => SettingsHelper.NewTextFontSize = value;
        }
    }
}
