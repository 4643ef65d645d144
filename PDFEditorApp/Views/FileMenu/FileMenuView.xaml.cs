/*
 * Hosts a file menu whose view model is built once, in the constructor, from services pulled from
 * the global service locator and a few objects created here. Callers switch pages through
 * SelectFileMenu, which forwards to the view model, and a selection in the menu's list takes the
 * same path. When the view model asks to close, the request is raised again as
 * FileMenuCloseRequested, so a host only needs to listen on the view. FileMenuDeactivated passes
 * the host's deactivation on to the view model.
 */
using System;
using System.Windows.Controls;
using CommonServiceLocator;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.AutoUpdate;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Account.ViewModels;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.FileOpening;
using MSAppNS.FileSystemIO;
using MSAppNS.NewFeatures;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.Services;
using MSAppNS.TagManager.Providers.Translation;
using MSAppNS.Utils.Analytics;
using MSAppNS.ViewModels;
using OfficeSuite.Localization;
using OfficeSuite.MSConnect.FileTransfer;
using PDFCommon.Utils;
using PDFEditorApp.FileMenu;
using PDFEditorApp.Settings;
using PDFEditorApp.Utils;
using Prism.Events;
using IMobiDriveIntegration = MSAppNS.Cloud.IMobiDriveIntegration;

namespace PDFEditorApp.Views.FileMenu
{
    /// <summary>
    /// Interaction logic for FileMenuView.xaml
    /// </summary>
    public partial class FileMenuView : UserControl
    {
        /// <summary>
        /// Each view has its own view model, the one its DataContext binds to.
        /// </summary>
        private MSAppNS.FileMenuWindowViewModel _fileMenuWindowViewModel;

        /// <summary>
        /// Raised with the view model's sender, not this view, whenever the view model signals
        /// CloseRequested.
        /// </summary>
        public event EventHandler FileMenuCloseRequested;

        /// <summary>
        /// Lets a host bind to the view model's back command without going through the DataContext;
        /// the null-conditional returns null if the field is unset.
        /// </summary>
        public System.Windows.Input.ICommand BackCommand 
            => _fileMenuWindowViewModel?.BackCommand;

        public FileMenuView()
        {
            // The DataContext is assigned before InitializeComponent, so the markup's bindings
            // resolve against the view model from the start.
            _fileMenuWindowViewModel = CreateViewModel();

            DataContext = _fileMenuWindowViewModel;

            // This handler is not detached anywhere in this class, so the subscription lasts as
            // long as the view model does.
            _fileMenuWindowViewModel.CloseRequested += FileMenuCloseRequestedHandler;

            InitializeComponent();
        }

        /// <summary>
        /// disableBackCommand and parameters default to false and null, which are the values used
        /// when the list handler passes only a key.
        /// </summary>
        public void SelectFileMenu(string selectedMenu, bool disableBackCommand = false, IFileMenuItemParameters parameters = null)
        {
            _fileMenuWindowViewModel?.ActivateFileMenu(selectedMenu, disableBackCommand, parameters);
        }

        public void FileMenuDeactivated()
        {
            // Unlike SelectFileMenu there is no null check here; the call relies on the
            // constructor having assigned the view model.
            _fileMenuWindowViewModel.OnFileMenuDeactivated();
        }
        
        /// <summary>
        /// Most dependencies come from ServiceLocator.Current, so the locator must be configured
        /// before this view is constructed; the language code comes from a singleton, and the about
        /// view model, libraries provider, extension set, items factory and window view model are
        /// created here with new.
        /// </summary>
        private FileMenuWindowViewModel CreateViewModel()
        {
            string languageCode = FourLetterLanguageProvider.Instance.Code;
            WhatIsNewFeatures whatIsNewFeatures = ServiceLocator.Current.GetInstance<WhatIsNewFeatures>();
            PdfExtraLibrariesUsedProvider librariesUsedProvider = new PdfExtraLibrariesUsedProvider();
            Func<IBetaChannelViewModel> betaChannelViewModelFactory = ServiceLocator.Current.GetInstance<Func<IBetaChannelViewModel>>();
            IUpdateChannelStore updateChannelStore = ServiceLocator.Current.GetInstance<IUpdateChannelStore>();
            IApplicationMode applicationMode = ServiceLocator.Current.GetInstance<IApplicationMode>();
            INavigationAnalyticsTracker navigationAnalyticsTracker = ServiceLocator.Current.GetInstance<INavigationAnalyticsTracker>();
            IPackageUpdateStatusProvider packageUpdateStatusProvider = ServiceLocator.Current.GetInstance<IPackageUpdateStatusProvider>();

            // Built first because the items factory takes it as its first argument;
            // applicationMode and navigationAnalyticsTracker are passed to both objects.
            FileMenuAboutViewModel aboutViewModel =
                new FileMenuAboutViewModel(updateChannelStore, 
                    betaChannelViewModelFactory, 
                    whatIsNewFeatures, 
                    librariesUsedProvider, 
                    languageCode,
                    applicationMode,
                    navigationAnalyticsTracker,
                    packageUpdateStatusProvider);
            IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            IOfficeSuiteUrlBuilder officeSuiteUrlBuilder = ServiceLocator.Current.GetInstance<IOfficeSuiteUrlBuilder>();
            IWebCartManager webCartManager = ServiceLocator.Current.GetInstance<IWebCartManager>();
            IRecoveryFilesManager recoveryFilesDirectoryManager = ServiceLocator.Current.GetInstance<IRecoveryFilesManager>();
            ProfileImages profileImages = ServiceLocator.Current.GetInstance<ProfileImages>();
            IDispatcher dispatcher = ServiceLocator.Current.GetInstance<IDispatcher>();
            IMobiDriveIntegration mobiDriveIntegration = ServiceLocator.Current.GetInstance<IMobiDriveIntegration>();
            ITranslationConfigProvider translationConfigProvider = ServiceLocator.Current.GetInstance<ITranslationConfigProvider>();
            IHttpFileTransfer httpFileTransfer = ServiceLocator.Current.GetInstance<IHttpFileTransfer>();
            IRecentFoldersStorage recentFoldersStorage = ServiceLocator.Current.GetInstance<IRecentFoldersStorage>();
            QuareFen.MSConnect.IMSConnectService msConnectService = ServiceLocator.Current.GetInstance<QuareFen.MSConnect.IMSConnectService>();
            // Built from PdfSupportedExtensions rather than fetched from the locator, so the menu
            // uses this app's PDF extension set.
            ISupportedExtensions supportedExtensions = 
                new SupportedExtensions(PdfSupportedExtensions.AllSupportedExtensions);
            IFunctionalitySupport functionalitySupport = 
                ServiceLocator.Current.GetInstance<IFunctionalitySupport>();
            IFileSystem fileSystem = ServiceLocator.Current.GetInstance<IFileSystem>();

            // Gathers every service the menu's pages need, so the window view model below receives
            // only this factory and the application mode.
            IFileMenuItemsFactory itemsFactory =
                new PdfExtraFileMenuItemsFactory(aboutViewModel, 
                    officeSuiteUrlBuilder, 
                    eventAggregator, 
                    recoveryFilesDirectoryManager, 
                    webCartManager,
                    profileImages,
                    dispatcher,
                    translationConfigProvider,
                    httpFileTransfer,
                    mobiDriveIntegration,
                    applicationMode,
                    msConnectService,
                    recentFoldersStorage,
                    supportedExtensions,
                    functionalitySupport,
                    navigationAnalyticsTracker,
                    fileSystem);

            return new FileMenuWindowViewModel(itemsFactory, applicationMode, true);
        }

        /// <summary>
        /// The page the user picks in the menu's list is shown.
        /// </summary>
        private void OnMenuKeyPicked(object sender, SelectionChangedEventArgs e)
        {
            // Only a change that adds exactly one item is handled, so clearing the selection (zero
            // added items) is ignored; the item is cast to string, so the list's items must be
            // menu keys.
            if (e.AddedItems.Count == 1)
                SelectFileMenu((string)e.AddedItems[0]);
        }

        private void FileMenuCloseRequestedHandler(object sender, EventArgs e)
        {
            // The original sender is passed along, so listeners see the view model, not this view.
            FileMenuCloseRequested?.Invoke(sender, e);
        }
    }
}
