/*
 * Stand-in for the maker's backstage file menu (MSAppNS.Controls.FileMenuWindow.*): the menu and
 * item contracts, and the stock pages with what their views show and run. Activating a page shows
 * its content (Content); the app's views draw the pages.
 */
using System.Windows;
using System.Windows.Input;
using MSAppNS.AppMode;
using MSAppNS.AutoUpdate;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Account.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Home;
using MSAppNS.Controls.FileMenuWindow.Info;
using MSAppNS.Controls.FileMenuWindow.SaveAs.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Settings.ViewModels;
using MSAppNS.DialogServices;
using MSAppNS.FileOpening;
using MSAppNS.MSConnect;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.Partners;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.Services;
using MSAppNS.Settings;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.Utils.Threading;
using MSAppNS.ViewModels;
using OfficeSuite.Settings;
using Prism.Commands;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;

namespace MSAppNS
{
    public class FileMenuPrintViewModel
    {
        /// <summary>
        /// Prints the active document; the printer is not here, so nothing is sent.
        /// </summary>
        public Task PrintTheDocument() => Task.CompletedTask;

        public ICommand PrintCommand => new DelegateCommand(() => PrintTheDocument());
    }

    public interface IFileMenuHomeScreenNew
    {
    }
}

namespace MSAppNS.Controls.FileMenuWindow
{
    public interface IFileMenu
    {
        IFileMenuItem SelectedMenuItem { get; }

        void Close();
    }

    public interface IFileMenuItem
    {
        string Key { get; }

        string Id { get; }

        void Activate();

        void Deactivate();
    }

    /// <summary>
    /// Gives the menu its pages by key, and the order to show them in.
    /// </summary>
    public interface IFileMenuItemsFactory
    {
        List<string> Arrange();

        Dictionary<string, Func<IFileMenuItem>> Get(IFileMenu fileMenu);
    }
}

namespace MSAppNS.Controls.FileMenuWindow.ViewModels
{
    public abstract class FileMenuItem(string key, string automationId, string titleResourceKey, string imageResourceKey = null) : IFileMenuItem
    {
        public string Key { get; } = key;

        public string Id => Key;

        public virtual string ImageResourceKey { get; } = imageResourceKey;

        /// <summary>
        /// What the page shows once activated.
        /// </summary>
        public object Content { get; protected set; }

        public void Activate() => OnActivate();

        public void Deactivate() => OnDeactivate();

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }
    }

    public abstract class DropDownFileMenuItem(string key, string automationId, string titleResourceKey) : FileMenuItem(key, automationId, titleResourceKey)
    {
        public virtual FrameworkElement DropDownContent => null;
    }

    /// <summary>
    /// The files the windows opened in this run, latest first; OpenCommand closes the menu and
    /// opens the one picked.
    /// </summary>
    public class RecentFilesViewModel
    {
        private static readonly List<string> Opened = new();

        public IFileMenu FileMenu { get; set; }

        public IReadOnlyList<string> Files => Opened.ToList();

        public string SelectedFile { get; set; }

        public ICommand OpenCommand => new DelegateCommand(() =>
        {
            if (SelectedFile == null)
                return;

            FileMenu?.Close();
            ((MSWindow)MSApplication.Current.MainWindow).OpenOrRecoverLocalFile(SelectedFile, true).Forget(CommonServiceLocator.ServiceLocator.Current.GetInstance<ILogger>());
        });

        public static void Add(string fileName)
        {
            Opened.Remove(fileName);
            Opened.Insert(0, fileName);
        }
    }

    public class FileMenuAboutViewModel() : FileMenuItem("About", "menuFileAbout", "miStartFileMenuAbout")
    {
        public FileMenuAboutViewModel(IUpdateChannelStore updateChannelStore, Func<IBetaChannelViewModel> betaChannelViewModelFactory,
            MSAppNS.NewFeatures.WhatIsNewFeatures whatIsNewFeatures, MSAppNS.Controls.FileMenuWindow.About.ILibrariesUsedProvider librariesUsedProvider,
            string languageCode, IApplicationMode applicationMode, INavigationAnalyticsTracker navigationAnalyticsTracker,
            IPackageUpdateStatusProvider packageUpdateStatusProvider)
            : this()
        {
            LibrariesUsed = librariesUsedProvider.Provide();
        }

        /// <summary>
        /// The libraries the about page lists, by group.
        /// </summary>
        public IEnumerable<MSAppNS.Controls.FileMenuWindow.About.LibsUsed> LibrariesUsed { get; }
    }

    public class SeparatorFileMenuItem() : FileMenuItem("Separator", null, null);

    public class SaveFileMenuItem(IFileMenu fileMenu, INavigationAnalyticsTracker navigationAnalyticsTracker)
        : FileMenuItem("Save", "menuFileSave", "miStartFileMenuSave");

    public class SaveAsFileMenuItem(Func<FileMenuSaveAsViewModel> saveAsFactory, INavigationAnalyticsTracker navigationAnalyticsTracker)
        : FileMenuItem("SaveAs", "menuFileSaveAs", "miStartFileMenuSaveAs")
    {
        protected override void OnActivate()
        {
            Content = saveAsFactory();
            _ = PDFCommon.PDFApplication.WindowViewModel?.SaveAs();
        }
    }

    public class PrintFileMenuItem(IFileMenu fileMenu, IApplicationMode applicationMode, INavigationAnalyticsTracker navigationAnalyticsTracker,
        Func<FileMenuPrintViewModel> fileMenuPrintFactory) : FileMenuItem("Print", "menuFilePrint", "miStartFileMenuPrint")
    {
        protected readonly IFileMenu fileMenu = fileMenu;

        protected override void OnActivate() => Content = fileMenuPrintFactory();
    }

    public class ExportToPdfFileMenuItem(IFileMenu fileMenu, IApplicationMode applicationMode, IFunctionalitySupport functionalitySupport,
        INavigationAnalyticsTracker navigationAnalyticsTracker) : FileMenuItem("ExportToPDF", "menuFileExportToPdf", "miStartFileMenuExportToPdf");

    public class CloseFileMenuItem(IFileMenu fileMenu, string titleResourceKey) : FileMenuItem("Close", "menuFileClose", titleResourceKey)
    {
        protected override void OnActivate() => fileMenu.Close();
    }

    public class OpenFileMenuItem(IFileMenu fileMenu, IRecoveryFilesManager recoveryFilesManager, IOfficeSuiteUrlBuilder urlBuilder,
        RecentFilesViewModel recentFilesViewModel, Action<string> openFileFromDirectory, string fileFilter, IMobiDriveIntegration mobiDriveIntegration,
        IMSConnectService msConnect, IFunctionalitySupport functionalitySupport, IEventAggregator messenger,
        INavigationAnalyticsTracker navigationAnalyticsTracker, string imageResourceKey)
        : FileMenuItem("Open", "menuFileOpen", "miStartFileMenuOpen", imageResourceKey)
    {
        /// <summary>
        /// Picks files to open, from the folder the document dialog last used.
        /// </summary>
        public ICommand BrowseCommand => new DelegateCommand(() => openFileFromDirectory(null));

        protected override void OnActivate() => Content = recentFilesViewModel;
    }

    public class HomeFileMenuItem(RecentFilesViewModel recentFilesViewModel, IFileMenuHomeScreenNew newFileViewModel,
        Top10SharedWithMeFilesViewModel sharedWithMeFilesViewModel, IDialogsService dialogsService, IMSConnectService msConnect,
        IDispatcher dispatcher, Action<string> openFileFromDirectory, FileDialogStore lastUsedDocumentStore, IFileMenu fileMenu,
        IGA4Analytics ga4Analytics, IApplicationMode applicationMode, IOfficeSuiteUrlBuilder urlBuilder,
        ILoyaltyPromoConfigProvider loyaltyPromoConfigProvider, IUriOpener uriOpener, LoyaltyPromoStateManager loyaltyPromoStateManager,
        string appId, Func<UserInfo> currentUserFactory, IDeviceIdService deviceIdService)
        : FileMenuItem("Home", "menuFileHome", "miStartFileMenuHome")
    {
        public RecentFilesViewModel RecentFiles { get; } = recentFilesViewModel;
    }

    /// <summary>
    /// The document's info page; the base builds its InfoViewModel with file versions shown.
    /// </summary>
    public class InfoFileMenuItem(IFileMenu fileMenu, IMSConnectService msConnect, IRecoveryFilesManager recoveryFilesManager,
        IOfficeSuiteUrlBuilder urlBuilder, IEventAggregator messenger, ProfileImages profileImages, IApplicationMode applicationMode,
        INavigationAnalyticsTracker navigationAnalyticsTracker, IDialogsService dialogsService)
        : FileMenuItem("Info", "menuFileInfo", "miStartFileMenuInfo")
    {
        protected readonly IEventAggregator messenger = messenger;
        protected readonly IFileLocationFactory fileLocationFactory = new FileLocationFactory();
        protected readonly IMSConnectService msConnect = msConnect;
        protected readonly IRecoveryFilesManager recoveryFilesManager = recoveryFilesManager;
        protected readonly ProfileImages profileImages = profileImages;
        protected readonly IApplicationMode applicationMode = applicationMode;
        protected readonly IDialogsService dialogsService = dialogsService;

        protected override void OnActivate() => Content = CreateInfoViewModel(() => (MSApplication.Current?.MainWindow?.DataContext as OfficeWindowViewModel)?.Document);

        protected virtual InfoViewModel CreateInfoViewModel(Func<OfficeDocumentViewModel> documentVmFactory)
        {
            return new InfoViewModel(messenger, fileLocationFactory, msConnect, recoveryFilesManager, profileImages, applicationMode, dialogsService, documentVmFactory);
        }
    }
}

namespace MSAppNS.Controls.FileMenuWindow.Info
{
    public interface IFileLocationFactory
    {
    }

    public class FileLocationFactory : IFileLocationFactory
    {
    }

    public interface IProfileImages
    {
    }

    /// <summary>
    /// The info page's content.
    /// </summary>
    public class InfoViewModel(IEventAggregator messenger, IFileLocationFactory fileLocationFactory, IMSConnectService msConnect,
        IRecoveryFilesManager recoveryFilesManager, IProfileImages profileImages, IApplicationMode applicationMode,
        IShowFileVersionsDialog showFileVersionsDialog, Func<OfficeDocumentViewModel> documentVmFactory, bool showFileVersions = true)
    {
        public OfficeDocumentViewModel Document => documentVmFactory();
    }
}

namespace MSAppNS.Controls.FileMenuWindow.Home
{
    public class Top10SharedWithMeFilesViewModel(IFileMenu fileMenu, IMSConnectService msConnect, ISupportedExtensions supportedExtensions,
        IDialogsService dialogsService, Action<DriveFile> openDriveFile)
    {
    }
}

namespace MSAppNS.Controls.FileMenuWindow.SaveAs.ViewModels
{
    public interface ISaveExtension
    {
    }

    public class FileMenuSaveAsViewModel(IFileMenu fileMenu, IOfficeSuiteUrlBuilder urlBuilder, string initialFolder, ISaveExtension saveExtension,
        IRecoveryFilesManager recoveryFilesManager, IGA4Analytics ga4Analytics, ISharedSettingsRepository sharedSettingsRepository,
        IMobiDriveIntegration mobiDriveIntegration, IMSConnectService msConnect, IRecentFoldersStorage recentFoldersStorage,
        IFunctionalitySupport functionalitySupport, IEventAggregator messenger)
    {
    }
}

namespace MSAppNS.Controls.FileMenuWindow.Share.ViewModels
{
    using MSAppNS.Controls.FileMenuWindow.ViewModels;

    public class FileShareViewModel(IApplicationMode applicationMode, INavigationAnalyticsTracker navigationAnalyticsTracker)
        : FileMenuItem("Share", "menuFileShare", "miStartFileMenuShare");
}

namespace MSAppNS.Controls.FileMenuWindow.Account.ViewModels
{
    using MSAppNS.Controls.FileMenuWindow.ViewModels;
    using MSAppNS.MSConnect.AppInfo;

    public interface IBetaChannelViewModel
    {
    }

    public class BetaChannelViewModel : IBetaChannelViewModel
    {
    }

    public class AccountFileMenuItem(IMSConnectService msConnect, IApplicationMode applicationMode, IAppInfo appInfo, IDialogsService dialogsService,
        IUpdateChannelStore updateChannelStore, Func<IBetaChannelViewModel> betaChannelFactory, IPartnerProvider partnerProvider,
        Func<UserInfo> currentUserFactory, IFunctionalitySupport functionalitySupport, INavigationAnalyticsTracker navigationAnalyticsTracker)
        : FileMenuItem("Account", "menuFileAccount", "miStartFileMenuAccount")
    {
        public User User => msConnect.User;

        public ICommand SignInCommand => new DelegateCommand(() => dialogsService.ShowLogInDialog("FileMenuAccount"));
    }
}

namespace MSAppNS.Controls.FileMenuWindow.Settings.ViewModels
{
    using MSAppNS.Controls.FileMenuWindow.ViewModels;

    /// <summary>
    /// The settings page: where offered, whether the notifier tells of PDF files downloaded, kept
    /// in the suite's shared settings that the notifier watches.
    /// </summary>
    public class FileMenuSettingsViewModel(bool enableReceiveNotificationsOption, ISharedSettingsRepository sharedSettingsRepository)
    {
        public bool EnableReceiveNotificationsOption { get; } = enableReceiveNotificationsOption;

        public bool ReceiveNotifications
        {
            get => sharedSettingsRepository.Read<IGeneralOfficeSettings>().ReceiveNotificationForDownloadedFiles;
            set => sharedSettingsRepository.Write((IGeneralOfficeSettings settings) => settings.ReceiveNotificationForDownloadedFiles = value);
        }
    }

    public class FileMenuSettingsItem(Func<FileMenuSettingsViewModel> settingsFactory, INavigationAnalyticsTracker navigationAnalyticsTracker,
        string automationId, string titleResourceKey) : FileMenuItem("Settings", automationId, titleResourceKey)
    {
        protected override void OnActivate() => Content = settingsFactory();
    }
}
