/*
 * Builds the dependency injection container for the notifier process. Setup creates an application
 * scope and first adds the registrations for the detected deployment type, then the shared ones,
 * and returns the built container. The deployment helpers supply services that the shared
 * factories resolve later, such as IInstallDataRegistries, IReferrerProvider, IPurchaseVerifier
 * and the MsConnectAppInfo value that the AnalyticsClient factory needs. Most shared entries are
 * factories that run only at resolution time, so their order within the collection does not
 * matter.
 */
using System;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using MSAppNS.AppMode.ViewModeConfigProvider;
using MSAppNS.AutoUpdate;
using MSAppNS.Controls.Dialogs.Trial.TrialConfigProvider;
using QuareFen.Core.Contracts.DeviceIdentification;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.WindowsStore.InApps;
using QuareFen.Monetization.Premium;
using MSAppNS.AppMode.Purchases;
using QuareFen.MSConnect;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.MSConnect.Features;
using QuareFen.Platform;
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Providers.ITagManagerProxy;
using MSAppNS.TagManager.Providers.Save;
using MSAppNS.TagManager.Providers.ViewMode;
using QuareFen.Windows;
using MSAppNS.TagManager.Providers.ABTests;
using MSAppNS.TagManager.Providers.GoogleAnalytics;
using QuareFen.Configuration.Installer;
using QuareFen.Windows.Device;
using QuareFen.Windows.DeviceIdentification;
using QuareFen.Windows.Diagnostics;
using QuareFen.Windows.Network;
using QuareFen.Windows.Packages;
using OfficeSuite.TagManager.MsTagManager;
using MSAppNS.OfficeSuiteUrl;
using OfficeSuite.Localization;
using OfficeSuite.TagManager.MsTagManager.Types;
using Pdf.Localization.Resources;
using PDF.Monetization.Features;
using PDF.Monetization.Purchases;
using PDFEditor.Apps.Common.TagManager;
using PDFEditor.Apps.Common.TagManager.Configurations;
using PDFEditor.Apps.Common;
using PdfExtra.Notifier.WindowsStore;
using QuareFen.GA4Analytics;
using QuareFen.Constants.Analytics;
using QuareFen.Constants.AppInfo;
using OfficeSuite.TagManager.Firebase;
using QuareFen.Notifications.Firebase;
using MSAppNS.Partners;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.TagManager.Providers.ReceivedFilesNotification;
using QuareFen.Telemetry;
using MSAppNS;
using MSAppNS.Utils.Analytics;
using MSAppNS.Trial;
using QuareFen.Windows.Registries;
using QuareFen.WindowsStore.Campaign;
using QuareFen.Wpf;
using QuareFen.Localization.Resources;
using OfficeSuite.DependencyInjection;
using OfficeSuite.DependencyInjection.UnityAdapter;
using QuareFen.Constants;
using MSAppNS.Installations;
using QuareFen.Core.Contracts;
using QuareFen.Logging;
using MSAppNS.TagManager;
using Sentry;
using MSAppNS.TagManager.Providers.Promotions;

namespace PdfExtra.Notifier.DIConfig;

static class DependencyConfig
{
    private const string ApplicationSettingsPath = "notifier-settings.dat";
    private const string ApplicationName = "PdfExtra Notifier";


    public static IRegistrationContainer Setup()
    {
        var appScope = ServiceScope.CreateApplicationScope();
        var services = appScope.Services;

        // The switch has no default branch, so a deployment type other than these three adds no
        // deployment-specific services.
        switch (DeploymentTypeDetector.DeploymentType)
        {
            case DeploymentType.Sideloading:
                SetupSideloading(services);
                break;
            case DeploymentType.MicrosoftStore:
                SetupMicrosoftStore(services);
                break;
            case DeploymentType.Desktop:
                SetupDesktop(services);
                break;
        }

        // The forwarding entries below map NavigationAwareAnalyticsClient to
        // INavigationAnalyticsTracker and that to IAnalyticsTracker, and MSGA4AnalyticsImpl to
        // IGA4Analytics. With singleton lifetimes, each interface resolves to the same wrapped
        // instance rather than a new one. PdfExtraTagManagerConfigProviderCommon is registered as
        // a singleton built from the tag manager proxy factory and the dispatcher. It is also
        // registered as the transient implementation of several configuration interfaces.
        services
            .AddTransient<ITagManagerSynchronizationInfo, TagManagerSynchronizationInfo>()
            .AddTransient<IOfficeSuiteUrlBuilder, MobiOfficeUrlBuilder>()
            .AddTransient<IApplicationModeSettings, ApplicationModeSettings>()
            .AddTransient<IProductRelevantFeatures, PdfExtraFeatures>()
            .AddTransient<IDimensionChannelNameProvider, DimensionChannelNameProvider>()
            .AddSingleton<NetworkMonitor>()
            .AddTransient<IAnalyticsService>(sp =>
            {
                // ILogger and NetworkMonitor are resolved through the same provider, so both must
                // be registered before this factory first runs.
                var logger = sp.GetService<ILogger>();
                var networkMonitor = sp.GetService<NetworkMonitor>();

                // Analytics data is stored under the shared application data directory, the same
                // base directory used for the settings file further down.
                var analyticsService = new AnalyticsService(
                    PathConstants.ApplicationDataDirectory,
                    logger,
                    networkMonitor);

                // The registration is transient, so every resolution builds a new
                // AnalyticsService, and each one starts with tracking paused.
                analyticsService.PauseTracking();

                return analyticsService;
            })
            .AddSingleton(sp =>
            {
                var deploymentContext = sp.GetService<IDeploymentContext>();
                // The country code provider is constructed here instead of being resolved. It
                // therefore exists only inside this AnalyticsClient and is built from the
                // MSConnect API and the install data registries of the current deployment.
                ICountryCodeProvider countryCodeProvider =
                    new CountryCodeProvider(sp.GetService<IMSConnectService>().Api, sp.GetService<IInstallDataRegistries>());

                // The days since first start-up are computed once, when this singleton is created.
                // The value then stays fixed for the life of the client, even if the process runs
                // past midnight.
                return new AnalyticsClient(
                    sp.GetService<ILogger>(),
                    sp.GetService<IGoogleAnalyticsConfig>(),
                    "Notifier",
                    sp.GetService<IAnalyticsService>(),
                    sp.GetService<IReferrerProvider>(),
                    sp.GetService<IABTestGroup>(),
                    sp.GetService<IDimensionChannelNameProvider>(),
                    sp.GetService<IFirstStartUpDateProvider>().GetDaysSinceFirstStartUp(),
                    sp.GetService<IUpdateChannel>(),
                    sp.GetService<IInstallDataRegistries>(),
                    sp.GetService<IPremiumState>(),
                    sp.GetService<IMSConnectService>(),
                    sp.GetService<IDeviceInfoLoader>(),
                    sp.GetService<IDeviceIdProvider>(),
                    deploymentContext,
                    countryCodeProvider,
                    sp.GetService<MsConnectAppInfo>(),
                    analyticsDebugView: AppConfiguration.GA4DebugView);
            })
            .AddSingleton(sp => new NavigationAwareAnalyticsClient(sp.GetService<AnalyticsClient>()))
            .AddSingleton<INavigationAnalyticsTracker>(sp => sp.GetService<NavigationAwareAnalyticsClient>())
            .AddSingleton<IAnalyticsTracker>(sp => sp.GetService<INavigationAnalyticsTracker>())
            .AddSingleton(sp => new MSGA4AnalyticsImpl(
                sp.GetService<IAnalyticsTracker>(),
                sp.GetService<ILogger>(),
                AppConfiguration.LogTimeMeasurement))
            .AddSingleton<IGA4Analytics>(sp => sp.GetService<MSGA4AnalyticsImpl>())
            .AddSingleton<IDispatcher, MainThreadDispatcher>()
            .AddSingleton<IDeviceIdProvider, DeviceIdProvider>()
            .AddSingleton<IDeploymentContext, DeploymentContext>()
            .AddTransient<ISingleAppChecker, NullSingleAppChecker>()
            .RegisterTagManagerProxyFactory()
            .AddSingleton(sp => new PdfExtraTagManagerConfigProviderCommon(
                sp.GetService<Func<Owned<ITagManagerProxy>>>(),
                sp.GetService<IDispatcher>()))
            .AddTransient<IViewModeConfigurationProvider, DisabledViewModeConfigProvider>()
            .AddTransient<ISaveConfigurationProvider, DefaultSaveConfigurationProvider>()
            .AddTransient<ITrialConfigurationProvider, PdfExtraTagManagerConfigProviderCommon>()
            .AddSingleton<ILogger, Logger>()
            .AddTransient<IAbandonedPurchaseConfigProvider, PdfExtraTagManagerConfigProviderCommon>()
            .AddTransient<IReceivedFilesNotificationConfigProvider, PdfExtraTagManagerConfigProviderCommon>()
            .AddTransient<ILongTermFreeUserPromoConfigProvider, PdfExtraTagManagerConfigProviderCommon>()
            .AddTransient<ILongTermFreeUserPromoNotificationConfigProvider, PdfExtraTagManagerConfigProviderCommon>()
            .AddTransient<IFireBaseConfig, PdfExtraTagManagerConfigProviderCommon>()
            .AddTransient<IABTestGroup, PdfExtraTagManagerConfigProviderCommon>()
            .AddTransient<ITagManagerSetup, PdfExtraTagManagerConfigProviderCommon>()
            .AddTransient<IPromotionsVersionConfigProvider, PdfExtraTagManagerConfigProviderCommon>()
            .AddSingleton<ITelemetry>(_ => MsTelemetry.Instance);

        // For example, the settings live in notifier-settings.dat inside
        // PathConstants.ApplicationDataDirectory.
        services.RegisterApplicationSettingsDependencies(Path.Combine(
            PathConstants.ApplicationDataDirectory,
            ApplicationSettingsPath));

        // ProcessType.Notifier is passed here and to the process identification factory below, so
        // both tag their services with the same process type.
        services.RegisterCommonLibraryDependencies(ProcessType.Notifier);

        // The process identification is created lazily by a factory, on first resolution rather
        // than during Setup.
        services.AddSingleton(
            provider => ProcessIdentificationFactory.CreateProcessIdentification(ProcessType.Notifier))
            .AddSingleton(sp => new FirebaseLoggerFactory(sp.GetService<ITelemetry>()));

        services.RegisterSingleSignStore();

        services.AddTransient<IFirstStartUpDateProvider, FirstStartUpDateProvider>();

        services.RegisterUpdateChannelStore();
        services.AddSingleton(DefaultAnalyticsConfigurations.PdfExtra);

        // RegisterMsConnect supplies IMSConnectService, which the AnalyticsClient factory and its
        // country code provider use through its Api member.
        services.RegisterMsConnect();
        services.AddSingleton<IDeviceInfoLoader, DeviceInfoLoader>();
        services.RegisterDateTimeProvider();
        // IActivationKeyProvider and IQuarefenRegistries are separate singleton registrations of
        // QuarefenRegistries, so they may give two different instances.
        services.AddSingleton<IActivationKeyProvider, QuarefenRegistries>();

        services.AddSingleton<IQuarefenRegistries, QuarefenRegistries>();
        // The factory returns the shared static instance, so the container never constructs its
        // own FourLetterLanguageProvider.
        services.AddSingleton<IFourLetterLanguageProvider>(sp => FourLetterLanguageProvider.Instance);
        services.AddTransient<IPermileProvider, PermileProvider>();
        // The three resource managers are passed together in one collection to AddLocalizations.
        services.AddLocalizations(
        [
            new SharedResourceManager(),
            new InternationalResourceManager(),
            new PdfResourceManager()
        ]);

        // AppInfoProvider is resolved with two constructor arguments supplied by parameter name,
        // the application identifier and the MSIX file prefix. Because the registration is a
        // singleton, these overrides are applied once, on first resolution.
        services.AddSingleton<IAppInfoProvider>(sp =>
        {
            return sp.GetService<AppInfoProvider>(
                ConstructorParameterOverride.With("applicationName", "com.quarefen.windows.appx.mobipdf"),
                ConstructorParameterOverride.With("msixFilePrefix", "MobiPDF.Package"));
        });

        // Every registration, including the deployment-specific ones, must be added before this
        // call, because the container is built from the collection as it stands at this point.
        return appScope.BuildContainer();
    }

    /// <summary>
    /// Sideloaded installs differ from desktop ones in their install data registries, their
    /// registry pair and their Google Analytics setup. Here that setup comes from
    /// RegisterSideLoadingGoogleAnalytics instead of a direct IGoogleAnalyticsConfig mapping.
    /// </summary>
    private static IServiceCollection SetupSideloading(this IServiceCollection services)
    {
        services.AddTransient<IPurchaseVerifier, PdfEditorPurchaseVerifier>();
        services.RegisterApplicationMode(false);
        services.AddSingleton(MsConnectAppInfoConstants.SideloadingMobiPDF);
        services.AddTransient<IInstallDataRegistries, SideLoadingInstallDataRegistries>();
        services.AddTransient<IPartnerProvider, PartnerRegistryProvider>();
        services.RegisterSideLoadingGoogleAnalytics();
        services.AddSingleton(WindowsRegistryConstants.MobiPdfPair);
        // The concrete ReferrerProvider is a singleton, and IReferrerProvider forwards to it, so
        // both resolve to the same instance.
        services.AddSingleton<ReferrerProvider>();
        services.AddSingleton<IReferrerProvider>(sp => sp.GetService<ReferrerProvider>());
        return services;
    }

    /// <summary>
    /// Store installs use store purchase verification, store application mode, store install data
    /// registries and a partner provider with no partners.
    /// </summary>
    private static IServiceCollection SetupMicrosoftStore(this IServiceCollection services)
    {
        services.AddTransient<IPurchaseVerifier, MicrosoftStorePdfEditorPurchaseVerifier>();
        services.RegisterMicrosoftStoreApplicationMode();
        services.AddSingleton(MsConnectAppInfoConstants.MicrosoftStoreMobiPDF);
        services.AddTransient<IInstallDataRegistries, MicrosoftStoreInstallDataRegistries>();
        services.AddTransient<IPartnerProvider, NullUwpPartnerProvider>();
        services.AddTransient<IGoogleAnalyticsConfig, PdfExtraTagManagerConfigProviderCommon>();
        services.AddSingleton(WindowsRegistryConstants.MobiPdfPairMicrosoftStore);
        // In-app product identifiers come from AppConfiguration: the supported subscription ids
        // plus one one-off product id.
        services.AddSingleton<IUwpInAppIdsProvider>(
            sp => new PdfExtraStoreInAppIds(
                AppConfiguration.SupportedPdfExtraSubscriptionIds,
                AppConfiguration.PdfExtraOneOffStoreProductId));
        // As in the other deployments, the interface forwards to the concrete singleton, here
        // MicrosoftStoreReferrerProvider.
        services.AddSingleton<MicrosoftStoreReferrerProvider>();
        services.AddSingleton<IReferrerProvider>(sp => sp.GetService<MicrosoftStoreReferrerProvider>());

        return services;
    }

    /// <summary>
    /// Desktop mirrors sideloading for purchase verification, application mode, partner provider
    /// and referrer. It differs in its install data registries, in mapping IGoogleAnalyticsConfig
    /// directly, and in using the unpacked registry pair.
    /// </summary>
    private static IServiceCollection SetupDesktop(this IServiceCollection services)
    {
        services.AddTransient<IPurchaseVerifier, PdfEditorPurchaseVerifier>();
        services.RegisterApplicationMode(false);
        // Desktop reuses the sideloading app info constant, so both deployment types report the
        // same MsConnectAppInfo.
        services.AddSingleton(MsConnectAppInfoConstants.SideloadingMobiPDF);
        services.AddTransient<IInstallDataRegistries, DesktopInstallDataRegistries>();
        services.AddTransient<IPartnerProvider, PartnerRegistryProvider>();
        services.AddTransient<IGoogleAnalyticsConfig, PdfExtraTagManagerConfigProviderCommon>();
        services.AddSingleton(WindowsRegistryConstants.MobiPdfPairUnpacked);
        services.AddSingleton<ReferrerProvider>();
        services.AddSingleton<IReferrerProvider>(sp => sp.GetService<ReferrerProvider>());
        return services;
    }
}
