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
    }

    public interface IMobiDriveIntegration
    {
    }
}

namespace MSAppNS.Services
{
    public interface IProfileImages
    {
    }

    public class ProfileImages : IProfileImages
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
    }
}

namespace MSAppNS.Utils
{
    public interface IUriOpener
    {
    }
}

namespace MSAppNS.Utils.Analytics
{
    public interface INavigationAnalyticsTracker
    {
    }

    public interface IGA4Analytics
    {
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
}

namespace MSAppNS.AutoUpdate
{
    public interface IUpdateChannelStore
    {
    }
}

namespace MSAppNS.TagManager.Providers.LoyaltyPromo
{
    public interface ILoyaltyPromoConfigProvider
    {
    }

    public class LoyaltyPromoStateManager
    {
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
    }
}

namespace QuareFen.Wpf
{
    public class DisplayLanguageDetails
    {
    }
}
