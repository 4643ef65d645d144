/*
 * Builds file menu items for a PDF app; subclasses pick which items appear. The constructor stores
 * its services and reads the open-file filter from the main window. Each Get call returns a
 * dictionary that maps menu keys to creators, so an item is built only when its key is looked up
 * and invoked. Get also stores the menu it is given, and OpenFileFromDirectory, passed as a
 * callback to the Open and Home items, closes that menu before it opens the chosen files. Many
 * services are resolved from the service locator when Get runs or when an item is built, instead
 * of through the constructor.
 */
using QuareFen.Configuration;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.Telemetry;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.AutoUpdate;
using MSAppNS.Cloud;
using MSAppNS.Controls;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Account.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Home;
using MSAppNS.Controls.FileMenuWindow.SaveAs.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Settings.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Share.ViewModels;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.DialogServices;
using MSAppNS.FileDialogs;
using MSAppNS.FileOpening;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.Partners;
using MSAppNS.RecentFiles;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.Services;
using OfficeSuite.Settings;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using QuareFen.MSConnect.DeviceIdentification;
using QuareFen.Windows;
using MSAppNS.Controls.Dialogs;
using MSAppNS.MSConnect;
using MSAppNS.Utils.Threading;
using MSAppNS.Controls.FileMenuWindow.Info;
using PDFCommon.FileMenu;
using PDFCommon.Utils;

namespace PDFCommon.ViewModels.FileMenu
{
    /// <summary>
    /// Builds file menu items by key; subclasses choose which keys appear and in what order through
    /// Arrange.
    /// </summary>
    public abstract class PdfFileMenuItemsFactory : IFileMenuItemsFactory
    {
        private readonly IOfficeSuiteUrlBuilder urlBuilder;
        /// <summary>
        /// Protected fields stay visible to subclasses that override Get or CreateInfoFileMenuItem
        /// and need the same services.
        /// </summary>
        protected readonly IMSConnectService msConnect;
        private readonly IRecoveryFilesManager recoveryFilesManager;
        private readonly ISaveExtension saveExtension;
        protected readonly IGA4Analytics ga4Analytics;
        private readonly ProfileImages profileImages;
        protected readonly IDispatcher dispatcher;
        protected readonly IMobiDriveIntegration mobiDriveIntegration;
        protected readonly IFunctionalitySupport functionalitySupport;
        private readonly IApplicationMode applicationMode;
        protected readonly Prism.Events.IEventAggregator messenger;
        protected readonly FileMenuAboutViewModel aboutViewModel;
        /// <summary>
        /// Shared by the Open item and OpenFileFromDirectory; it is set only in the constructor, so
        /// the main window's later changes to its extensions are not seen.
        /// </summary>
        protected readonly string fileFilter;
        /// <summary>
        /// Called once for each Open or Home item built, binding the resolved recent-files view
        /// model to the menu that item belongs to.
        /// </summary>
        private readonly Func<IFileMenu, RecentFilesViewModel> recentFilesViewModelFactory;
        protected readonly INavigationAnalyticsTracker navigationAnalyticsTracker;
        /// <summary>
        /// Holds the menu from the latest Get call and is null before Get runs; each call replaces
        /// it, so an older menu's items close the newest menu.
        /// </summary>
        IFileMenu fileMenu;
        /// <summary>
        /// Used only to build the shared-with-me list in CreateSharedWithMeViewModel.
        /// </summary>
        private ISupportedExtensions supportedExtensions;

        /// <summary>
        /// Reads Application.Current.MainWindow directly, so it must be built on the UI thread
        /// after the main window exists.
        /// </summary>
        public PdfFileMenuItemsFactory(
            FileMenuAboutViewModel aboutViewModel,
            IOfficeSuiteUrlBuilder urlBuilder,
            Prism.Events.IEventAggregator messenger,
            IMSConnectService msConnect,
            IRecoveryFilesManager recoveryFilesManager,
            ISaveExtension saveExtension,
            IGA4Analytics ga4Analytics,
            ProfileImages profileImages,
            IDispatcher dispatcher,
            IMobiDriveIntegration mobiDriveIntegration,
            IApplicationMode applicationMode,
            ISupportedExtensions supportedExtensions,
            IFunctionalitySupport functionalitySupport,
            INavigationAnalyticsTracker navigationAnalyticsTracker)
        {
            this.aboutViewModel = aboutViewModel;
            this.urlBuilder = urlBuilder;
            this.messenger = messenger;
            this.msConnect = msConnect;
            this.recoveryFilesManager = recoveryFilesManager;
            this.saveExtension = saveExtension;
            this.ga4Analytics = ga4Analytics;
            this.profileImages = profileImages;
            this.dispatcher = dispatcher;
            this.mobiDriveIntegration = mobiDriveIntegration;
            this.applicationMode = applicationMode;
            this.functionalitySupport = functionalitySupport;

            // Needs the main window to exist when the factory is built; without an
            // OfficeWindowViewModel the filter stays null.
            if (Application.Current.MainWindow.DataContext is OfficeWindowViewModel viewModel)
                fileFilter = viewModel.FileOpenExtensions();

            // Each call resolves a RecentFilesViewModel from the container and ties it to the
            // given menu.
            recentFilesViewModelFactory = fileMenu =>
            {
                // The container decides whether this is a new instance; FileMenu is set on every
                // call so it points at the menu being built now.
                var recentFilesViewModel = ServiceLocator.Current.GetInstance<RecentFilesViewModel>();
                recentFilesViewModel.FileMenu = fileMenu;

                return recentFilesViewModel;
            };

            this.supportedExtensions = supportedExtensions;
            this.navigationAnalyticsTracker = navigationAnalyticsTracker;
        }

        /// <summary>
        /// Returns the keys to show, in display order; each is expected to match a key in the
        /// dictionary from Get, e.g. Info, Open or Separator.
        /// </summary>
        public abstract List<string> Arrange();

        /// <summary>
        /// Items are created lazily; each entry builds a new item when invoked, except About, which
        /// always returns the same instance.
        /// </summary>
        public virtual Dictionary<string, Func<IFileMenuItem>> Get(IFileMenu fileMenu)
        {
            // Kept so OpenFileFromDirectory can close the menu that was last passed here.
            this.fileMenu = fileMenu;

            // Resolved once per Get call and captured by the Save As factory, so every Save As
            // page built from this dictionary uses this same repository.
            var sharedSettingsRepository = ServiceLocator.Current.GetInstance<ISharedSettingsRepository>();
            // A new Save As view model, and a freshly resolved recent-folders storage, are created
            // on each call, only when the Save As item asks for its page.
            Func<FileMenuSaveAsViewModel> saveAsFactory = () =>
            {
                var recentFoldersStorage = ServiceLocator.Current.GetInstance<IRecentFoldersStorage>();
                return new FileMenuSaveAsViewModel(fileMenu, urlBuilder, null, saveExtension, recoveryFilesManager,
                    ga4Analytics, sharedSettingsRepository, mobiDriveIntegration, msConnect, recentFoldersStorage, functionalitySupport, messenger);
            };

            // The deployment type decides which options the settings page offers.
            var deploymentType = DeploymentTypeDetector.DeploymentType;
            // If the registry value cannot be read, noUpdatesValue stays false and update checks
            // remain on for desktop installs.
            new QuarefenRegistries().TryReadNoUpdates(out bool noUpdatesValue);
            var enableCheckForUpdatesOption = deploymentType.IsDesktop() && !noUpdatesValue;
            // Side-loaded installs get notifications but no update check, which needs a desktop
            // deployment.
            var enableReceiveNotificationsOption =
                deploymentType.IsDesktop() || deploymentType.IsSideLoading();

            // Resolved once per Get call and shared by the Info, Home and Account items built from
            // this dictionary.
            var dialogService = ServiceLocator.Current.GetInstance<IDialogsService>();

            // Keys must match the strings from Arrange exactly, because this dictionary uses the
            // default comparer, which is case-sensitive.
            return new Dictionary<string, Func<IFileMenuItem>>
            {
                {
                    "Info",  () =>
                    {
                        // Goes through the virtual hook, so a subclass override decides which Info
                        // page is built.
                        return CreateInfoFileMenuItem(fileMenu, messenger, applicationMode, dialogService);
                    }
                },
                {
                    "Open", () =>
                    {
                        // Open and Home each get their own recent-files view model bound to this
                        // menu.
                        var recentFilesViewModel = recentFilesViewModelFactory(fileMenu);
                        // OpenFileFromDirectory is given as the callback, so a folder picked in
                        // the Open page closes the menu stored by Get and opens the selected
                        // files.
                        return new OpenFileMenuItem(fileMenu, recoveryFilesManager, urlBuilder, recentFilesViewModel,
                            OpenFileFromDirectory, fileFilter, mobiDriveIntegration, msConnect, functionalitySupport, messenger, navigationAnalyticsTracker, "FileMenuOpen");
                    }
                },
                {
                    "Home", () =>
                    {
                        // All of Home's extra services are resolved here, when the item is built,
                        // not when Get runs.
                        var recentFilesViewModel = recentFilesViewModelFactory(fileMenu);
                        var sharedWithMeFilesVM = CreateSharedWithMeViewModel(fileMenu, dialogService);
                        var appId = ServiceLocator.Current.GetInstance<IAppInfo>().AppId;
                        var loyaltyPromoConfigProvider = ServiceLocator.Current.GetInstance<ILoyaltyPromoConfigProvider>();
                        var uriOpener = ServiceLocator.Current.GetInstance<IUriOpener>();
                        var loyaltyPromoStateManager = ServiceLocator.Current.GetInstance<LoyaltyPromoStateManager>();
                        var deviceIdService = ServiceLocator.Current.GetInstance<IDeviceIdService>();
                        
                        // The new-file section is a fresh PdfFileMenuNewFileViewModel for every
                        // Home item, and LastUsedDocumentStore is read at build time.
                        return new HomeFileMenuItem(recentFilesViewModel, new PdfFileMenuNewFileViewModel(), sharedWithMeFilesVM, dialogService, msConnect, 
                            dispatcher, OpenFileFromDirectory, MSAppNS.MSApplication.Current.LastUsedDocumentStore, fileMenu, ga4Analytics, applicationMode, 
                            urlBuilder, loyaltyPromoConfigProvider, uriOpener, loyaltyPromoStateManager, appId, ServiceLocator.Current.GetInstance<Func<UserInfo>>(), deviceIdService);
                    }
                },
                {
                    "Separator", () =>
                    {
                        return new SeparatorFileMenuItem();
                    }
                },
                {
                    "Save", () =>
                    {
                        return new SaveFileMenuItem(fileMenu, navigationAnalyticsTracker);
                    }
                },
                {
                    "SaveAs", () =>
                    {
                        // Gets the factory rather than a view model.
                        return new SaveAsFileMenuItem(saveAsFactory, navigationAnalyticsTracker);
                    }
                },
                {
                    "Print", () =>
                    {
                        // The print page factory comes from the container; PdfPrintFileMenuItem
                        // checks print permission when the item is activated.
                        return new PdfPrintFileMenuItem(fileMenu, applicationMode, navigationAnalyticsTracker, 
                            ServiceLocator.Current.GetInstance<Func<FileMenuPrintViewModel>>());
                    }
                },
                {
                    "Share", () =>
                    {
                        return new FileShareViewModel(applicationMode, navigationAnalyticsTracker);
                    }
                },
                {
                    "ExportToPDF", () =>
                    {
                        return new ExportToPdfFileMenuItem(fileMenu, applicationMode, functionalitySupport, navigationAnalyticsTracker);
                    }
                },
                {
                    "Account", () =>
                    {
                        // Resolves IFunctionalitySupport from the container here rather than using
                        // the injected field the other items receive.
                        return new AccountFileMenuItem(msConnect, applicationMode,
                            ServiceLocator.Current.GetInstance<IAppInfo>(), dialogService, ServiceLocator.Current.GetInstance<IUpdateChannelStore>(), 
                            ServiceLocator.Current.GetInstance<Func<IBetaChannelViewModel>>(), ServiceLocator.Current.GetInstance<IPartnerProvider>(), 
                            ServiceLocator.Current.GetInstance<Func<UserInfo>>(), ServiceLocator.Current.GetInstance<IFunctionalitySupport>(), navigationAnalyticsTracker);
                    }
                },
                {
                    "Settings", () =>
                    {
                        return new FileMenuSettingsItem(() =>
                            {
                                // The flag is read when settings open, but it was computed when
                                // Get ran.
                                return ServiceLocator.Current.GetInstance<Func<bool, FileMenuSettingsViewModel>>()(enableReceiveNotificationsOption);
                            },
                            ServiceLocator.Current.GetInstance<INavigationAnalyticsTracker>(), "menuFileSettings", "miStartFileMenuSettings");
                    }
                },
                {
                    "ContactSupport", () =>
                    {
                        return new HelpFileMenuItem();
                    }
                },
                {
                    "About", () =>
                    {
                        // Every call returns the instance supplied to the constructor, so About
                        // keeps its state across menus and Get calls.
                        return aboutViewModel;
                    }
                },
                {
                    "Close", () =>
                    {
                        return new CloseFileMenuItem(fileMenu, "miFileMenuClose");
                    }
                },
                {
                    "Compress", () =>
                    {
                        return new CompressFileMenuItem(fileMenu);
                    }
                }
            };
        }

        /// <summary>
        /// Builds the shared-with-me list; picking a drive file in it goes through OpenDriveFile.
        /// </summary>
        protected Top10SharedWithMeFilesViewModel CreateSharedWithMeViewModel(IFileMenu fileMenu, IDialogsService dialogService)
        {
            return new Top10SharedWithMeFilesViewModel(fileMenu, msConnect, supportedExtensions,
                dialogService, OpenDriveFile);
        }

        /// <summary>
        /// Virtual so subclasses can swap in another Info page.
        /// </summary>
        protected virtual InfoFileMenuItem CreateInfoFileMenuItem(IFileMenu fileMenu, Prism.Events.IEventAggregator messenger, IApplicationMode applicationMode, IDialogsService dialogsService)
        {
            // The default Info page is the only user of profileImages.
            return new PdfInfoFileMenuItem(fileMenu, msConnect, urlBuilder, messenger, recoveryFilesManager, profileImages, applicationMode, navigationAnalyticsTracker, dialogsService);
        }

        /// <summary>
        /// Starts opening or recovering the cloud file on the main window without awaiting, and
        /// Forget passes failures to the logger; the cast throws if the main window is not an
        /// MSWindow.
        /// </summary>
        private void OpenDriveFile(DriveFile driveFile)
        {
            ((MSWindow)MSApplication.Current.MainWindow).OpenOrRecoverCloudFile(driveFile, null).Forget(ServiceLocator.Current.GetInstance<ILogger>());
        }

        /// <summary>
        /// Nothing happens when the user cancels the picker; otherwise the menu closes first and
        /// each chosen file opens without waiting, with failures sent to the logger.
        /// </summary>
        protected void OpenFileFromDirectory(string directory)
        {
            // fileFilter may be null if the main window had no OfficeWindowViewModel when the
            // factory was built; the picker starts in the given directory.
            if (new OpenFileSelector(MSApplication.Current.LastUsedDocumentStore).TryGetFileNamesFromInitialDirectory(fileFilter, directory, out var fileNames))
            {
                // Null-conditional because the callback can run before Get has stored any menu.
                fileMenu?.Close();

                // Each file is opened as a local file, with true as the second argument; each open
                // is started in turn and not awaited here.
                foreach (var fileName in fileNames)
                    ((MSWindow)MSApplication.Current.MainWindow).OpenOrRecoverLocalFile(fileName, true).Forget(ServiceLocator.Current.GetInstance<ILogger>());
            }
        }
    }
}
