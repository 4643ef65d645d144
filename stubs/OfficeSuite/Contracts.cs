/*
 * Stand-in for the maker's app-framework contracts the file menu is built from (MSAppNS.*,
 * QuareFen.Wpf): services handed to the pages, and small data types they pass around.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace MSAppNS
{
    public interface IRecoveryFilesManager
    {
    }

    public class RecoveryFilesManager : IRecoveryFilesManager
    {
    }

    /// <summary>
    /// The folder the last document dialog used.
    /// </summary>
    public class FileDialogStore
    {
        public string LastDirectory { get; set; }
    }

    public static partial class PathConstants
    {
        public static string ApplicationDataDirectory { get; } = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuareFen", "PDFExtra");
    }
}

namespace MSAppNS.Cloud
{
    public class DriveFile
    {
        public string Account { get; init; }

        public string Key { get; init; }

        public string Name { get; init; }
    }

    public sealed record SharedFile(string Account, string Key, string Name);

    public interface IMobiDriveIntegration
    {
    }

    public class MobiDriveIntegration : IMobiDriveIntegration
    {
    }
}

namespace MSAppNS.Services
{
    public class ProfileImages : Controls.FileMenuWindow.Info.IProfileImages
    {
    }
}

namespace MSAppNS.DialogServices
{
    public interface IShowFileVersionsDialog
    {
    }

    public interface IDialogsService : IShowFileVersionsDialog
    {
        void ShowActivateKeyDialog(string activationKey);

        void ShowTipOfTheDayDialog(Controls.Dialogs.TipOfTheDay.TipOfTheDayViewModel tipOfTheDay, int trialPeriod);

        void ShowMsiCleanupDialog();

        void ShowLogInDialog(string clickedBy);
    }
}

namespace MSAppNS.Utils
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The time passed from this UTC time until now.
        /// </summary>
        public static TimeSpan SinceUtcNow(this DateTime utcTime) => DateTime.UtcNow - utcTime;
    }

    public static class UnixTimeConverter
    {
        public static DateTime FromUnixTimestamp(long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
    }

    public interface IUriOpener
    {
    }

    public class UriOpener : IUriOpener
    {
    }
}

namespace MSAppNS.Utils.Analytics
{
    public interface INavigationAnalyticsTracker : QuareFen.GA4Analytics.IAnalyticsTracker
    {
        /// <summary>
        /// Records a page view of the tab of a page; the stand-in writes it to the debug output.
        /// </summary>
        void SetPageViewTab(string page, string tab) => System.Diagnostics.Debug.WriteLine($"page view {page}/{tab}");
    }

    /// <summary>
    /// The editor's page views and events, written to the debug output like the page views.
    /// </summary>
    public class NavigationAnalyticsTracker : INavigationAnalyticsTracker
    {
        public void Track(string name, object[] values) => System.Diagnostics.Debug.WriteLine($"event {name}({string.Join(", ", values)})");
    }

    /// <summary>
    /// The analytics events; each named event goes through Track.
    /// </summary>
    public interface IGA4Analytics
    {
        void Track(string name, params object[] values);

        void TrackMandatoryLoginStarted(string source) => Track(nameof(TrackMandatoryLoginStarted), source);

        void TrackMandatoryLoginFinished(string label) => Track(nameof(TrackMandatoryLoginFinished), label);

        void TrackPopupShown(PopupShownUserFlowData userFlowData) => Track(nameof(TrackPopupShown), userFlowData.Hint, userFlowData.TriggerSource);

        void TrackPopupClicked(PopupShownUserFlowData userFlowData, string button, string action) => Track(nameof(TrackPopupClicked), userFlowData.Hint, button, action);

        void TrackPremiumClicked(GA4UserFlowData userFlowData, bool isTrialAvailable = false) => Track(nameof(TrackPremiumClicked), userFlowData.Hint, isTrialAvailable);

        void TrackPremiumHintShown(GA4UserFlowData userFlowData, bool isTrialAvailable) => Track(nameof(TrackPremiumHintShown), userFlowData.Hint, isTrialAvailable);

        void TrackPremiumHintClicked(GA4UserFlowData userFlowData, bool isTrialAvailable, TimeSpan sinceShown) => Track(nameof(TrackPremiumHintClicked), userFlowData.Hint, isTrialAvailable, sinceShown);

        void TrackPremiumShownStep1(GA4UserFlowData userFlowData, string dialog) => Track(nameof(TrackPremiumShownStep1), userFlowData.Hint, dialog);

        void TrackWebCardShown(string triggeredBy, Guid trackingId) => Track(nameof(TrackWebCardShown), triggeredBy, trackingId);

        void TrackWebCardClosed(string triggeredBy, Guid trackingId) => Track(nameof(TrackWebCardClosed), triggeredBy, trackingId);

        void TrackWebCardButtonClicked(string triggeredBy, Guid trackingId) => Track(nameof(TrackWebCardButtonClicked), triggeredBy, trackingId);

        void TrackWebView2RuntimeVersion(string version) => Track(nameof(TrackWebView2RuntimeVersion), version);

        void TrackThemeAppliedOnStartup() => Track(nameof(TrackThemeAppliedOnStartup));

        void TrackDefaultExtension(string extension) => Track(nameof(TrackDefaultExtension), extension);
    }
}

namespace MSAppNS.Utils.Threading
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run on unawaited; a failure is written to the logger.
        /// </summary>
        public static void Forget(this Task task, ILogger logger)
        {
            task.ContinueWith(t => logger.LogError(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}

namespace MSAppNS.OfficeSuiteUrl
{
    public interface IOfficeSuiteUrlBuilder
    {
    }
}

namespace MSAppNS.FileOpening
{
    public interface ISupportedExtensions
    {
    }

    /// <summary>
    /// The file extensions a file list shows.
    /// </summary>
    public class SupportedExtensions(IEnumerable<string> extensions) : ISupportedExtensions
    {
    }
}

namespace MSAppNS.MSConnect
{
    public class UserInfo
    {
    }
}

namespace MSAppNS.MSConnect.AppInfo
{
    public interface IAppInfo
    {
        string AppId { get; }
    }

    public interface IAppInfoProvider
    {
    }

    /// <summary>
    /// The app's package name and the prefix of its MSIX files.
    /// </summary>
    public class AppInfoProvider(string applicationName, string msixFilePrefix) : IAppInfoProvider
    {
    }
}

namespace MSAppNS.AutoUpdate
{
    public interface IUpdateChannelStore
    {
    }

    public class UpdateChannelStore : IUpdateChannelStore
    {
    }
}

namespace MSAppNS.TagManager.Providers.LoyaltyPromo
{
    public interface ILoyaltyPromoConfigProvider
    {
        OfficeSuite.TagManager.LoyaltyPromo.LoyaltyPromoConfiguration GetLoyaltyPromoConfig();
    }

    /// <summary>
    /// The loyalty promo is for a premium user whose subscription is older than the configured
    /// threshold; its dialog shows once in the configured number of days.
    /// </summary>
    public class LoyaltyPromoStateManager(ILoyaltyPromoConfigProvider configProvider, AppMode.IApplicationMode applicationMode)
    {
        private static DateTime lastDialogShown = DateTime.MinValue;

        public bool IsPromoAvailable()
        {
            var config = configProvider.GetLoyaltyPromoConfig();
            var threshold = DateTimeOffset.UtcNow.AddDays(-config.OldSubscriptionThresholdDays).ToUnixTimeSeconds();
            return config.IsEnabled && applicationMode.IsPremium && !applicationMode.InTrial
                && applicationMode.Purchase.ExpiringSubscriptions.Any(s => s.ExpirationTime < threshold);
        }

        public bool ShouldShowDialog() => DateTime.UtcNow - lastDialogShown >= TimeSpan.FromDays(configProvider.GetLoyaltyPromoConfig().DialogFrequencyDays);
    }
}

namespace MSAppNS.RecentFiles.RecentFileStorages.LocalStorage
{
    public interface IRecentFoldersStorage
    {
    }
}

namespace MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport
{
    public interface IFunctionalitySupport
    {
        bool SupportsForms { get; }

        bool SupportsConvert { get; }

        bool SupportsConvertPaidEngines { get; }

        bool SupportsTranslate { get; }

        bool SupportsConvertDocumentsToPdf { get; }
    }

    /// <summary>
    /// The tools the user's mode offers: form editing and conversion where the mode supports
    /// them, the paid conversion engines in the ultimate mode; the others for everyone, where
    /// the premium commands and the feature locker decide whether the user may use them.
    /// </summary>
    public class FunctionalitySupport(MSAppNS.AppMode.IApplicationMode applicationMode) : IFunctionalitySupport
    {
        public bool SupportsForms => applicationMode.IsEditFormsPdfSupported;

        public bool SupportsConvert => applicationMode.IsPdfConvertSupported;

        public bool SupportsConvertPaidEngines => applicationMode.IsUltimate;

        public bool SupportsTranslate => true;

        public bool SupportsConvertDocumentsToPdf => true;
    }
}

namespace QuareFen.Wpf
{
    public class DisplayLanguageDetails
    {
    }
}
