/*
 * Builds the PDF editor's file menu items. Arrange gives the order of fourteen string keys, and
 * Get takes the base factory's key-to-factory dictionary and sets the Open, Create, Home and Close
 * entries. Each entry is a Func, so an item is only built when its delegate is invoked.
 * Dependencies come from three places: fields set in the constructor, members inherited from
 * PdfFileMenuItemsFactory, and ServiceLocator.Current. Some services are resolved once per Get
 * call and captured by the delegates, and others are resolved again on every invocation.
 */
using CommonServiceLocator;
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect.DeviceIdentification;
using QuareFen.Windows;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.DialogContents;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.Dialogs.GalleTraPromo;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Account;
using MSAppNS.Controls.FileMenuWindow.Home;
using MSAppNS.Controls.FileMenuWindow.SaveAs.ViewModels;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.Cloud;
using MSAppNS.DialogServices;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.Services;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.QuickInvoice;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using MSAppNS.TagManager.Providers.Translation;
using MSAppNS.ViewModels;
using OfficeSuite;
using OfficeSuite.MSConnect;
using OfficeSuite.MSConnect.FileTransfer;
using PDFCommon.ViewModels.FileMenu;
using PDFEditorApp.Utils;
using PDFEditorApp.ViewModels;
using Prism.Events;
using System;
using System.Collections.Generic;
using MSAppNS.FileSystemIO;
using MSAppNS.FileOpening;

namespace PDFEditorApp.FileMenu
{
    public class PdfExtraFileMenuItemsFactory : PdfFileMenuItemsFactory
    {
        private readonly IOfficeSuiteUrlBuilder urlBuilder;
        private readonly IRecoveryFilesManager recoveryFilesManager;
        private readonly IWebCartManager webCartManager;
        private readonly Func<IFileMenu, RecentFilesViewModel> recentFilesViewModelFactory;
        private readonly ITranslationConfigProvider translationConfigProvider;
        private readonly IHttpFileTransfer fileTransfer;
        private readonly IRecentFoldersStorage recentFoldersStorage;
        private readonly IFileSystem fileSystem;

        /// <summary>
        /// The base gets a fresh CommonSaveExtension and an MSGA4AnalyticsImpl resolved here.
        /// ServiceLocator.Current must therefore be configured before this factory is constructed.
        /// </summary>
        public PdfExtraFileMenuItemsFactory(FileMenuAboutViewModel aboutViewModel, IOfficeSuiteUrlBuilder urlBuilder,
            IEventAggregator messenger, IRecoveryFilesManager recoveryFilesManager, IWebCartManager webCartManager, ProfileImages profileImages, QuareFen.Core.Contracts.Interfaces.IDispatcher dispatcher, ITranslationConfigProvider translationConfigProvider,
            IHttpFileTransfer fileTransfer, IMobiDriveIntegration mobiDriveIntegration, IApplicationMode applicationMode, QuareFen.MSConnect.IMSConnectService msConnectService,
            IRecentFoldersStorage recentFoldersStorage, ISupportedExtensions supportedExtensions,
            IFunctionalitySupport functionalitySupport, INavigationAnalyticsTracker navigationAnalyticsTracker, IFileSystem fileSystem)
            : base(aboutViewModel, urlBuilder, messenger, msConnectService, recoveryFilesManager,
                new CommonSaveExtension(), ServiceLocator.Current.GetInstance<MSGA4AnalyticsImpl>(), profileImages, dispatcher, mobiDriveIntegration,
                applicationMode, supportedExtensions, functionalitySupport, navigationAnalyticsTracker)
        {
            // These assignments keep the dependencies that Get needs for the items it builds
            // itself. The base constructor does not receive webCartManager,
            // translationConfigProvider, fileTransfer, recentFoldersStorage or fileSystem.
            this.urlBuilder = urlBuilder;
            this.recoveryFilesManager = recoveryFilesManager;
            this.webCartManager = webCartManager;
            this.translationConfigProvider = translationConfigProvider;
            this.fileTransfer = fileTransfer;
            this.recentFoldersStorage = recentFoldersStorage;
            this.fileSystem = fileSystem;

            // Used by both the Open and Home entries. Each call resolves a RecentFilesViewModel
            // and sets its FileMenu to the menu passed in. If the locator hands back a shared
            // instance, the latest call's menu replaces the earlier one.
            recentFilesViewModelFactory = fileMenu =>
            {
                var viewModel = ServiceLocator.Current.GetInstance<RecentFilesViewModel>();

                viewModel.FileMenu = fileMenu;

                return viewModel;
            };
        }

        /// <summary>
        /// A new list is returned on each call, so callers may change it freely. The strings are
        /// the same keys that Get uses, and it sets four of them below.
        /// </summary>
        public override List<string> Arrange()
        {
            return new List<string>
            {
                "Home", "Create", "Open", "Info", "Save", "SaveAs", "Compress", "Print", "Share", "Close", "Account", "Settings", "ContactSupport", "About"
            };
        }

        public override Dictionary<string, Func<IFileMenuItem>> Get(IFileMenu fileMenu)
        {
            // The indexer assignments below replace the base entries for these keys, or add them
            // if they are missing; all other base entries are kept.
            var dictionary = base.Get(fileMenu);

            // Resolved once per Get call and captured by the Home delegate, so every Home item
            // built from this dictionary shares this instance.
            var dialogService = ServiceLocator.Current.GetInstance<IDialogsService>();
            // Each invocation builds a new recent-files view model. It passes inherited members
            // such as OpenFileFromDirectory and fileFilter to the PDF-specific open item.
            dictionary["Open"] = () =>
            {
                var recentFilesViewModel = recentFilesViewModelFactory.Invoke(fileMenu);

                return new PDFExtraOpenFileMenuItem(fileMenu, recoveryFilesManager, urlBuilder, recentFilesViewModel, OpenFileFromDirectory, fileFilter,
                    mobiDriveIntegration, msConnect, functionalitySupport, messenger, navigationAnalyticsTracker);
            };

            // Like dialogService, this is resolved once per Get call and captured by both the
            // Create and Home delegates. The analytics tracker for Create is resolved separately
            // on each invocation.
            var applicationMode = ServiceLocator.Current.GetInstance<IApplicationMode>();
            dictionary["Create"] = () => new FileCreateViewModel(fileMenu, applicationMode, ServiceLocator.Current.GetInstance<INavigationAnalyticsTracker>());
            
            // Each invocation resolves its services again and builds a new recent-files view
            // model, shared-with-me view model and FeaturesListViewModel. This makes the delegate
            // costly, and it sees the locator's current registrations.
            dictionary["Home"] = () =>
            {
                var recentFilesViewModel = recentFilesViewModelFactory.Invoke(fileMenu);
                var sharedWithMeViewModel = CreateSharedWithMeViewModel(fileMenu, dialogService);
                var loyaltyPromoConfigProvider = ServiceLocator.Current.GetInstance<ILoyaltyPromoConfigProvider>();
                var uriOpener = ServiceLocator.Current.GetInstance<IUriOpener>();
                var quickInvoicePromoProvider = ServiceLocator.Current.GetInstance<IQuickInvoicePromoProvider>();
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                var loyaltyPromoStateManager = ServiceLocator.Current.GetInstance<LoyaltyPromoStateManager>();
                string appId = ServiceLocator.Current.GetInstance<IAppInfo>().AppId;
                // The resolved object is a factory delegate, not a service instance, and it is
                // passed into FeaturesListViewModel as is.
                var getDataShareService = ServiceLocator.Current.GetInstance<Func<IDataShareService>>();
                var featuresListViewModel = new FeaturesListViewModel(fileMenu, urlBuilder, recoveryFilesManager, messenger,
                    webCartManager, translationConfigProvider, fileTransfer, mobiDriveIntegration, applicationMode, msConnect, recentFoldersStorage, getDataShareService,
                    functionalitySupport, fileSystem, quickInvoicePromoProvider, logger);
                var deviceIdService = ServiceLocator.Current.GetInstance<IDeviceIdService>();
                // Passes null as the second constructor argument.
                // MSApplication.Current.LastUsedDocumentStore is read at invocation time, so the
                // value reflects when the item is built.
                return new HomeFileMenuItem(recentFilesViewModel, null,
                    sharedWithMeViewModel, dialogService, msConnect, dispatcher,
                    OpenFileFromDirectory, MSApplication.Current.LastUsedDocumentStore,
                    fileMenu, ga4Analytics, applicationMode, urlBuilder, appId, featuresListViewModel, messenger,
                    loyaltyPromoConfigProvider, uriOpener, loyaltyPromoStateManager, ServiceLocator.Current.GetInstance<Func<MSAppNS.MSConnect.UserInfo>>(), deviceIdService, ServiceLocator.Current.GetInstance<INavigationAnalyticsTracker>());
            };


            // The second argument is passed to CloseFileMenuItem as a fixed string.
            dictionary["Close"] = () => { return new CloseFileMenuItem(fileMenu, "miStartFileMenuClose"); };

            // The dictionary holds the base entries plus the four set above. No item exists until
            // its delegate is invoked.
            return dictionary;
        }
    }
}
