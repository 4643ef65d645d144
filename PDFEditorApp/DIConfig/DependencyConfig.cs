/*
 * Builds the application's dependency-injection container. CreateServiceProvider creates an
 * application scope, fills its service collection through AddRegistrations and then builds the
 * container from it. AddRegistrations first adds the shared common, feedback and PDF-common
 * services, then the services for the detected deployment type (Microsoft Store, or desktop and
 * sideloading), then the services used by every build. Many configuration interfaces are mapped
 * onto PdfExtraTagManagerConfigProvider, and several dialog interfaces onto
 * PdfEditorDialogService. A few values are fixed when registration runs, not when a service is
 * resolved: the deployment type, reader mode, the one-off Store check and the app-data folder
 * name.
 */
using CommonServiceLocator;
using Microsoft.Extensions.DependencyInjection;
using QuareFen;
using MSAppNS;
using MSAppNS.Analytics;
using MSAppNS.AppLocking.Interfaces;
using MSAppNS.AppMode;
using MSAppNS.AppMode.Purchases;
using MSAppNS.AppMode.ViewModeConfigProvider;
using MSAppNS.AutoUpdate;
using MSAppNS.Banderols.UI;
using MSAppNS.Cloud;
using MSAppNS.Controls;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.GoPremium.GoPremiumConfigProvider;
using MSAppNS.Controls.Dialogs.Login.OneOff;
using MSAppNS.Controls.Dialogs.Login.WebLogin;
using MSAppNS.Controls.Dialogs.GalleTraPromo;
using MSAppNS.Controls.Dialogs.MsiToMsixMigration;
using MSAppNS.Controls.Dialogs.PersonalPromo;
using MSAppNS.Controls.Dialogs.Trial;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Controls.Dialogs.Trial.TrialConfigProvider;
using MSAppNS.Controls.Dialogs.Winback;
using MSAppNS.Controls.FileMenuWindow.Info;
using MSAppNS.Controls.FileMenuWindow.Settings.ViewModels;
using MSAppNS.Controls.SurveyDuringUsage;
using MSAppNS.DialogServices;
using MSAppNS.FileOpening;
using MSAppNS.LockedFeatures;
using MSAppNS.NewFeatures;
using MSAppNS.Promotions;
using MSAppNS.Trial;
using MSAppNS.MSConnect;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.MSConnect.Features;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Partners.EvdeRel;
using MSAppNS.Partners.UpSwell;
using MSAppNS.PostLoadActions;
using MSAppNS.RateService;
using MSAppNS.Storage.Interfaces;
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Providers.ABTests;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.TagManager.Providers.BetaUsers;
using MSAppNS.TagManager.Providers.FallbackPromo;
using MSAppNS.TagManager.Providers.GoogleAnalytics;
using MSAppNS.TagManager.Providers.HelpCenter;
using MSAppNS.TagManager.Providers.IAP;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using MSAppNS.TagManager.Providers.MessageBox;
using MSAppNS.TagManager.Providers.MonetizationPlans;
using MSAppNS.TagManager.Providers.ProofingOptions;
using MSAppNS.TagManager.Providers.Promotions;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.TagManager.Providers.QuickInvoice;
using MSAppNS.TagManager.Providers.Referral;
using MSAppNS.TagManager.Providers.RateUs;
using MSAppNS.TagManager.Providers.Save;
using MSAppNS.TagManager.Providers.StartupLogin;
using MSAppNS.TagManager.Providers.Translation;
using MSAppNS.TagManager.Providers.UserResearch;
using MSAppNS.TagManager.Providers.ViewMode;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.Utils.EmailAttachment;
using MSAppNS.Utils.ProductName;
using MSAppNS.ViewModels;
using MSAppNS.WindowsStore;
using MSAppNS.WindowsStore.InApps;
using MSAppNS.WindowsStore.PostloadActions;
using MSAppNS.WindowsStore.SubscriptionFeaturesProvider;
using MSAppNS.WindowsStore.Uet;
using MSAppNS.MSFactoryCreater;
using QuareFen.MSConnect;
using QuareFen.Wpf.Controls;
using OfficeSuite;
using OfficeSuite.DependencyInjection;
using OfficeSuite.DependencyInjection.UnityAdapter;
using OfficeSuite.Localization;
using PDFCommon;
using PDFCommon.DIConfig;
using PDFCommon.Dialogs.Evrotrust;
using PDFCommon.Document;
using PDFCommon.Utils;
using PDFControls.Common.Resources;
using PDFEditor.Apps.Common;
using PDFEditor.Apps.Common.AppMode;
using PDFEditor.Apps.Common.TagManager.Configurations;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.LockedFeatures;
using PDFEditorApp.GoPremium;
using PDFEditorApp.InApps;
using PDFEditorApp.InApps.Promo;
using PDFEditorApp.LockedFeatures;
using PDFEditorApp.Main;
using PDFEditorApp.MsiMigration;
using PDFEditorApp.PostLoadActions;
using PDFEditorApp.Settings;
using PDFEditorApp.TagManager;
using PDFEditorApp.TagManager.Configurations;
using PDFEditorApp.Themes;
using PDFEditorApp.Updates;
using PDFEditorApp.EvdeRel;
using PDFEditorApp.Utils;
using QuareFen.Constants;
using QuareFen.Constants.Analytics;
using QuareFen.Localization.Resources;
using QuareFen.Windows;
using QuareFen.Windows.Diagnostics;
using QuareFen.Windows.Packages;
using QuareFen.Windows.Registries;
using PDFEditorApp.ViewModels;
using PDFEditorApp.ViewModels.FileMenu;
using PDFEditorApp.WebLogin;
using PDFEditorApp.WindowsStore;
using PDFEditorApp.WindowsStore.GoPremium;
using PDFEditorApp.WindowsStore.LockedFeatures;
using PDFEditorApp.WindowsStore.PurchaseVerifiers;
using PDFEditorCommon.AppInfo;
using Prism.Events;
using MSAppNS.TagManager.Providers.ITagManagerProxy;
using QuareFen.Wpf;
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using OfficeSuite.Settings;
using Pdf.Localization.Resources;
using QuareFen.Core.Contracts;
using System;
using System.Collections.Generic;
using MSAppNS.TagManager.Configurations.OneOffDownload;
using PDFEditorApp.Banderols;
using PDF.Monetization.Purchases;
// The Store registrations name the shared premium features and the Store's purchase verifier so.
using UwpPdfEditorGeneralPremiumFeatures = PDFEditorApp.GoPremium.PdfEditorGeneralPremiumFeatures;
using UwpPdfEditorPurchaseVerifier = PDF.Monetization.Purchases.MicrosoftStorePdfEditorPurchaseVerifier;

namespace PDFEditorApp.DIConfig;

public static class DependencyConfig
{
    /// <summary>
    ///     Creates the service provider to be used in the application.
    /// </summary>
    /// <returns></returns>
    public static IRegistrationContainer CreateServiceProvider()
    {
        // The scope owns the service collection. All registrations are added to it before
        // BuildContainer is called, and the container is built from that collection.
        ApplicationServiceScope scope = ServiceScope.CreateApplicationScope();

        // AddRegistrations is public and takes the IApplicationScope interface, so it can also
        // fill a scope that this method did not create.
        AddRegistrations(scope);

        return scope.BuildContainer();
    }

    public static void AddRegistrations(IApplicationScope scope)
    {
        IServiceCollection services = scope.Services;

        // The process name is fixed at registration from the static
        // ReaderModeStateManager.IsReader flag. When it is true the name is "PDF_Reader";
        // otherwise it is the enum name of ApplicationID.PdfEditor. The name and
        // ProcessType.MainProcess are then passed to the common registrations.
        var processName = ReaderModeStateManager.IsReader ? "PDF_Reader" : ApplicationID.PdfEditor.ToString();

        services.RegisterCommonDependencies(ProcessType.MainProcess, processName);
        services.RegisterRecordFeedbackDependencies(messageLocked: true);
        RegistrationExtensions.RegisterPdfCommonServices(services);

        // Platform registrations run after the common and PDF-common ones and before the rest of
        // this method, so later registrations here for the same service type (for example
        // IGoPremiumConfigurationProvider, IAppLinksConfigProvider) are added after the platform
        // ones, and the container resolves the later entry.
        RegisterPlatformSpecificDependencies(services);

        // Replaces the generic what's-new feature list with the PDF editor's own list.
        services.AddTransient<WhatIsNewFeatures, PdfEditorWhatIsNew>();

        //Tag Manager
        services.AddTransient<IViewModeConfigurationProvider, DisabledViewModeConfigProvider>();
        // The view mode and onboarding tag-manager settings use their disabled providers, while
        // save settings use the default provider.
        services.AddTransient<IOnboardingConfigurationProvider, DisabledOnboardingConfigProvider>();
        services.AddTransient<ISaveConfigurationProvider, DefaultSaveConfigurationProvider>();

        services.AddTransient<ISmartPassUrl, PdfEditorSmartPassUrl>();

        services.AddTransient<IProductId, PdfEditorProductId>();

        services.AddTransient<IApplicationModeSettings, ApplicationModeSettings>();

        services.AddTransient<IGoogleClientId, PdfEditorGoogleClientId>();

        // PdfEditorDialogService is registered as its concrete type and for several dialog-service
        // interfaces. In this group only IUpdateDialogService is transient; the others are
        // singletons.
        services.AddSingleton<PdfEditorDialogService>();
        services.AddSingleton<IDialogsService, PdfEditorDialogService>();
        services.AddSingleton<IMultiplePlansDialogService, PdfEditorDialogService>();
        services.AddTransient<IUpdateDialogService, PdfEditorDialogService>();
        services.AddSingleton<IActivateKeyDialogService, PdfEditorDialogService>();
        services.AddSingleton<IPaymentDialogService, PdfEditorDialogService>();

        services.AddTransient<IUpdateMessages, PdfExtraUpdateMessages>();

        services.AddTransient<ShareMessageBodyProvider, PdfExtraShareMessageBodyProvider>();

        services.AddTransient<IFeatureLocker, PdfExtraFeatureLocker>();

        // The factory runs each time IOpenFileConverter is resolved, not when it is registered. It
        // creates a PdfOpenFileConverter whose ILockedFeatureDialogService is overridden with the
        // one held by MSApplication.Current. The null-forgiving operator assumes the application
        // object exists by the time a converter is first requested.
        services.AddTransient<IOpenFileConverter>(sp => sp.GetService<PdfOpenFileConverter>(DependencyOverride.With<ILockedFeatureDialogService>(MSApplication.Current!.LockedFeaturesDialogService)));

        services.AddTransient<IRateProductService, PdfExtraDummyRateProductService>();

        services.RegisterTagManagerProxyFactory();

        //Config
        //Config Provider
        services.AddSingleton<PdfExtraTagManagerConfigProvider>();

        services.AddTransient<ITagManagerSetup, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IRateUsConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IInAppsConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IUwpInAppsConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IOneOffDownloadUrlConfigProvider, PdfExtraTagManagerConfigProvider>();

        services.AddTransient<IHelpCenterConfigProvider, PdfExtraTagManagerConfigProvider>();

        services.AddTransient<IWebView2CartConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IInAppsWithDisabledTrialConfigProvider, PdfExtraTagManagerConfigProvider>();

        services.AddTransient<IABTestGroup, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IRateUsConfigurationProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IUserResearchConfigurationProvider, PdfExtraTagManagerConfigProvider>();

        services.AddTransient<ILongTermFreeUserPromoConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<ILoyaltyPromoConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IEvrotrustConfigProvider, PdfExtraTagManagerConfigProvider>();

        services.AddTransient<ITagManagerBoolProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IPromotionsVersionConfigProvider, PdfExtraTagManagerConfigProvider>();

        // The deployment type is read once here. The package check below uses it, and the settings
        // dialog factory further down captures it.
        DeploymentType deploymentType = DeploymentTypeDetector.DeploymentType;
        services.AddTransient<IGoPremiumConfigurationProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IAppLinksConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IPdfExtraAppLinksConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IPersonalPromoAdmission, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<ITranslationConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IUseOldMonetizationImages, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IWebCartWaitingConfig, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IProofingOptionsConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IMsiMigrationCleanupConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IFallbackOfferConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IBetaChannelConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<ITempPathConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IWebPaywallConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IFileMenuConfigurationProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<ICelloReferralConfigProvider, PdfExtraTagManagerConfigProvider>();
        services.AddTransient<IQuickInvoiceConfigProvider, PdfExtraTagManagerConfigProvider>();
        string appDirectoryName;
        // Packaged deployments use the sideloading Google Analytics setup and the "MobiPDF"
        // folder. All other deployments take analytics settings from the tag-manager provider and
        // use "PDFExtra".
        if (deploymentType.IsPackage())
        {
            services.RegisterSideLoadingGoogleAnalytics();
            appDirectoryName = "MobiPDF";
        }
        else
        {
            services.AddTransient<IGoogleAnalyticsConfig, PdfExtraTagManagerConfigProvider>();
            appDirectoryName = "PDFExtra";
        }
        // The lambda captures the folder name chosen above. LocalAppData is created on first
        // resolution, and that singleton is then used afterwards.
        services.AddSingleton<ILocalAppData>(_ => new LocalAppData(appDirectoryName));


        services.AddTransient<ILockedFeatureDialogService, PdfExtraLockedFeaturesDialogService>();
        services.AddSingleton<IWebCartManager, WebCartManager>();
        // Registers a factory, not a view model. Each call resolves a PdfExtraWindowViewModel from
        // the container and passes the given window parameters as a dependency override.
        services.AddTransient<Func<IWindowViewModelParams, PdfExtraWindowViewModel>>(provider => parameters => provider.GetService<PdfExtraWindowViewModel>(DependencyOverride.With(parameters)));
        services.AddSingleton<HelpCenterViewModel>();
        services.AddSingleton<RateUsProcessor>();
        services.AddSingleton<IEngagementDialogsSessionState, EngagementDialogsSessionState>();
        services.AddTransient<IOneOffDetails, PdfExtraOneOffDetails>();
        services.RegisterRecentFilesRepository();
        // Recent files are registered with the "pdfs" key and filtered to every extension in
        // PdfSupportedExtensions.AllSupportedExtensions.
        services.RegisterRecentFilesViewModel("pdfs", PdfSupportedExtensions.AllSupportedExtensions);
        services.AddTransient<IProductNameProvider, PdfEditorProductNameProvider>();
        services.AddTransient<ISurveyDuringUsageDisplayManager, DisabledSurveyDuringUsageDisplayManager>();
        services.AddTransient<IEmailConsentDialogProvider, PdfEmailConsentDialogProvider>();
        services.AddTransient<IProductRelevantFeatures, PdfExtraFeatures>();
        // These two singletons are existing constant instances. They are registered under their
        // own types, so the container returns them as they are and never constructs them.
        services.AddSingleton(InstallConfigurationDataConstants.MobiPdfDefaultProductModulesPair);
        services.AddSingleton(DefaultAnalyticsConfigurations.PdfExtra);

        // AppInfoProvider is resolved with two constructor arguments supplied by name: the package
        // application name and the MSIX file prefix. Because this is a singleton, the factory runs
        // only once.
        services.AddSingleton<IAppInfoProvider>(sp =>
            sp.GetService<AppInfoProvider>(
                ConstructorParameterOverride.With("applicationName", "com.quarefen.windows.appx.mobipdf"),
                ConstructorParameterOverride.With("msixFilePrefix", "MobiPDF.Package")));

        services.AddSingleton<IFeatureScanner, FeatureScanner>();
        services.RegisterThemesDependencies<PdfEditorThemesSettings, ApplicationResources, SingleThemeSupport, PdfImageLibrary>();

        services.AddTransient<IOfficeSuiteAppsLinksConfigProvider, NullOfficeSuiteAppLinks>();

        services.AddSingleton<IPdfEditorDialogService, PdfEditorDialogService>();

        services.AddTransient<IReaderModeConfigProvider, PdfExtraTagManagerConfigProvider>();

        // The singleton here is the factory delegate itself. Each call builds a new
        // PdfExtraFileMenuSettingsViewModel, passing the bool it receives and resolving the other
        // five dependencies from the provider at that moment.
        services.AddSingleton(sp => new Func<bool, FileMenuSettingsViewModel>(enableReceiveNotificationsOption =>
                    new PdfExtraFileMenuSettingsViewModel(enableReceiveNotificationsOption, sp.GetService<IApplicationMode>(),
                        sp.GetService<IMSConnectService>(),
                        sp.GetService<ISharedSettingsRepository>(), sp.GetService<IApplicationSettingsRepository>(),
                        sp.GetService<INavigationAnalyticsTracker>())));

        // The notifications option is true for desktop or sideloading deployments, and false
        // otherwise, for example in the Microsoft Store. The dialog gets a delegate rather than a
        // settings view model, so the settings view model is created only when the dialog calls
        // it.
        services.AddTransient(sp =>
        {
            bool enableReceiveNotificationsOption = deploymentType.IsDesktop() || deploymentType.IsSideLoading();
            var settingsFactory = sp.GetService<Func<bool, FileMenuSettingsViewModel>>();
            return new MobiPdfSettingsDialogViewModel(() => settingsFactory(enableReceiveNotificationsOption));
        });

        // The print view model for the file menu is created once by FactoryCreater, using the
        // current IApplicationMode.
        services.AddSingleton(sp => FactoryCreater.CreateFileMenuPrintViewModel(sp.GetService<IApplicationMode>()));

        services.AddTransient<PdfPrintDialogViewModel>();

        // Three resource managers are registered for localization: the shared strings, the
        // international strings and the PDF-specific strings.
        services.AddLocalizations(new List<IResourceManager>()
        {
            new SharedResourceManager(),
            new InternationalResourceManager(),
            new PdfResourceManager()
        });

        services.AddTransient<IBackToAppProtocolService, BackToAppProtocolService>();
        services.RegisterWindowsManagement();

        // Each call to the registered Func builds a new InfoViewModel. getActiveDocument reads
        // MSApplication.CurrentMSApp.WindowViewModel.Document each time it is invoked, so the info
        // view always sees the document that is active at that moment. The explicit cast to
        // IShowFileVersionsDialog throws InvalidCastException if the resolved dialog service does
        // not implement that interface.
        services.AddTransient(sp => new Func<InfoViewModel>(() =>
        {
            Func<OfficeDocumentViewModel> getActiveDocument = () => MSApplication.CurrentMSApp.WindowViewModel.Document;

            return new InfoViewModel(sp.GetService<IEventAggregator>(), sp.GetService<IFileLocationFactory>(),
                sp.GetService<IMSConnectService>(), sp.GetService<IRecoveryFilesManager>(),
                sp.GetService<IProfileImages>(), sp.GetService<IApplicationMode>(),
                (IShowFileVersionsDialog)sp.GetService<IDialogsService>(), getActiveDocument);
        }));
    }

    /// <summary>
    /// Registers the services that differ by deployment. The Microsoft Store gets its own branch.
    /// Every other deployment type takes the second branch, where sideloading and desktop add their
    /// own extras before the registrations they share.
    /// </summary>
    private static void RegisterPlatformSpecificDependencies(IServiceCollection services)
    {
        DeploymentType deploymentType = DeploymentTypeDetector.DeploymentType;

        if (deploymentType.IsMicrosoftStore())
        {
            // Both packaged paths register the common package services. The Store adds them here,
            // and sideloading adds them after its own common services.
            services.RegisterCommonPackageDependencies();
            services.RegisterCommonMicrosoftStoreDependencies();
            // Store builds set up UET conversion tracking with both the MobiPdf and MobiPdfTest
            // product configurations.
            services.RegisterUetConversionTracking(UetProductConfigurations.MobiPdf, UetProductConfigurations.MobiPdfTest);
            // The same Store in-apps provider serves both the in-app list and the featured in-app.
            services.AddTransient<IInApps, UwpPdfExtraInAppsProvider>();
            services.AddTransient<IFeaturedInApp, UwpPdfExtraInAppsProvider>();
            services.AddTransient<IPromotionsSettingsService, PromotionsSettingsService>();
            services.AddTransient<DownloadPromotionsAction>();
            services.AddTransient<IPostLoadActionsDirectorFactory, UwpPdfEditorPostLoadActionsDirectorFactory>();
            services.AddTransient<ILockedFeatureDialogFactory, UwpLockedFeatureDialogFactory>();
            // Store in-app IDs are built once from the supported subscription IDs in
            // AppConfiguration.
            services.AddSingleton<IUwpInAppIdsProvider>(sp => new PdfExtraStoreInAppIds(AppConfiguration.SupportedPdfExtraSubscriptionIds));

            //GoPremium
            services.AddTransient<IGeneralPremiumFeatures, UwpPdfEditorGeneralPremiumFeatures>();
            // One-off detection runs once, during registration. The result decides the purchase
            // verifier, the default in-app features and the app info for the whole life of the
            // container.
            var pdfExtraOneOffIdentifier = new PdfExtraOneOffIdentifier();
            var isPdfExtraOneOffApp = pdfExtraOneOffIdentifier.Detect();
            if (isPdfExtraOneOffApp)
            {
                services.AddTransient<IPurchaseVerifier, UwpPdfEditorOneOffPurchaseVerifier>();
                services.AddTransient<IInAppDefaultFeatures, PdfEditorOneOffInAppDefaultFeatures>();
                services.AddTransient<IAppInfo, MicrosoftStorePdfExtraOneOffAppInfo>();
            }
            else
            {
                services.AddTransient<IPurchaseVerifier, UwpPdfEditorPurchaseVerifier>();
                services.AddTransient<IInAppDefaultFeatures, PdfEditorInAppDefaultFeatures>();
                services.AddTransient<IAppInfo, MicrosoftStoreMobiPDFAppInfo>();
            }

            // Each deployment path registers its own MobiPdf registry pair: the Store pair here,
            // the sideloading pair or the unpacked desktop pair below.
            services.AddSingleton(WindowsRegistryConstants.MobiPdfPairMicrosoftStore);
        }
        else
        {
            // Desktop and sideloading share these common services. A deployment type that is
            // neither of them gets only these and the registrations after the inner branches.
            services.RegisterCommonDesktopAndSideLoadingDependencies();

            if (deploymentType.IsSideLoading())
            {
                services.RegisterCommonSideLoadingDependencies();
                // Only sideloading builds register the client-installed data sender and the MSI
                // installation checker.
                services.AddTransient<IClientInstalledDataSender, PdfEditorSideloadingClientInstalledDataSender>();
                services.RegisterCommonPackageDependencies();
                services.AddTransient<IMsiInstallationChecker, PDFExtraMsiInstallationChecker>();
                services.AddSingleton(WindowsRegistryConstants.MobiPdfPair);
            }

            else if (deploymentType.IsDesktop())
            {
                services.RegisterCommonDesktopDependencies();
                services.AddSingleton(WindowsRegistryConstants.MobiPdfPairUnpacked);
            }

            // Every non-Store deployment uses these purchase, trial, app info, upgrader and
            // post-load registrations.
            services.AddTransient<IPurchaseVerifier, PdfEditorPurchaseVerifier>();
            services.AddSingleton<ITrialAvailability, WpfPdfExtraTrialAvailability>();
            services.AddTransient<IAppInfo, SideloadingMobiPDFAppInfo>();
            services.AddTransient<IUpgrader, WpfPdfEditorUpgraderViewModel>();
            // IUpgrader and IPdfExtraUpgrader are both mapped to the same WPF upgrader view model.
            services.AddTransient<IPdfExtraUpgrader, WpfPdfEditorUpgraderViewModel>();
            services.AddTransient<IPostLoadActionsDirectorFactory, WpfPdfEditorPostloadActionsDirectorFactory>();
            services.AddTransient<IGoPremiumConfigurationProvider, PdfExtraTagManagerConfigProvider>();
            services.AddTransient<ITrialConfigurationProvider, PdfExtraTagManagerConfigProvider>();

            // The ReaderModeStateManager instance is registered only on this path. The static
            // IsReader flag used for the process name is read without the container.
            services.AddSingleton<ReaderModeStateManager>();

            services.AddSingleton<IPromoAvailability, PromoAvailability>();
            // The in-apps provider is a singleton under its concrete type, and is also registered
            // transiently for three in-app interfaces.
            services.AddSingleton<WpfPdfExtraInAppsProvider>();
            services.AddTransient<IWpfPdfExtraMultiInAppsProvider, WpfPdfExtraInAppsProvider>();
            services.AddTransient<IInApps, WpfPdfExtraInAppsProvider>();
            services.AddTransient<IFeaturedInApp, WpfPdfExtraInAppsProvider>();
            services.AddSingleton<UpgradableSubscriptionIdProcessor>();

            // Multiple-plan offers are turned off on these deployments through the disabled
            // provider.
            services.AddTransient<IMultiplePlansConfigProvider, DisabledMultiplePlansConfigProvider>();

            services.AddTransient<IGeneralPremiumFeatures, PdfEditorGeneralPremiumFeatures>();

            services.AddTransient<IStartupLoginConfigurationProvider, PdfExtraTagManagerConfigProvider>();
            services.AddTransient<IAppLinksConfigProvider, PdfExtraTagManagerConfigProvider>();
            services.AddTransient<ICartLinksConfigProvider, PdfExtraTagManagerConfigProvider>();
            services.AddTransient<IPdfExtraAppLinksConfigProvider, PdfExtraTagManagerConfigProvider>();
            services.AddTransient<IAbandonedPurchaseConfigProvider, PdfExtraTagManagerConfigProvider>();
            services.AddTransient<IWinbackAdmission, PdfExtraTagManagerConfigProvider>();
            // The service launcher is created with the resolved logger and the updater executable
            // name "PdfEditorUpdate.exe".
            services.AddTransient<IServiceLauncher>(sp => new WpfServiceLauncher(sp.GetService<ILogger>(), "PdfEditorUpdate.exe"));

            // The banderols view model is registered both as its concrete type and as
            // IBanderolsViewModel, and both registrations are singletons.
            services.AddSingleton<WpfPdfExtraBanderolsViewModel>();
            services.AddSingleton<IBanderolsViewModel, WpfPdfExtraBanderolsViewModel>();

            services.AddTransient<ILoyaltyPromoProductPremiumFeatures, GalleTraLoyaltyPromoProductPremiumFeatures>();

            // The locked-feature dialog factory for non-Store builds is the WPF MobiPdf variant;
            // the Store branch registers the UWP factory instead.
            services.AddTransient<ILockedFeatureDialogFactory, WpfMobiPdfLockedFeatureDialogFactory>();
        }
    }
}
