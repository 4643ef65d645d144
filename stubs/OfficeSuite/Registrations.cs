/*
 * Stand-in for the maker's container registrations the apps call (OfficeSuite.DependencyInjection,
 * OfficeSuite.Localization): the services every app of the suite shares (log, messenger, clock,
 * settings, file system, language, window lifetime, and the framework services behind the
 * window, file menu and start-up dialogs), the recent files, the themes and the
 * localization sources; the deployment-specific registrations: account and purchase services
 * (a signed-out, unpaid user), the partner and install data of each deployment, the Store, its
 * upgrade (no trial) and its conversion tracking, analytics and feedback
 * (both recorded nowhere).
 */
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using MSAppNS;
using MSAppNS.ApplicationLifetime;
using MSAppNS.Controls.FileMenuWindow.Info;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.FileSystemIO;
using MSAppNS.Localization;
using QuareFen.Localization;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.Account;
using MSAppNS.AppMode;
using MSAppNS.AutoUpdate;
using MSAppNS.Cloud;
using MSAppNS.Controls.FileMenuWindow.Account.ViewModels;
using MSAppNS.Controls.Dialogs.PersonalPromo;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.EULA;
using MSAppNS.Feedback;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.Partners;
using MSAppNS.PostLoadActions;
using MSAppNS.QuickInvoice;
using MSAppNS.Promotions;
using MSAppNS.Promotions.UI;
using MSAppNS.TagManager.Providers.Prepaid;
using OfficeSuite.MSConnect.FileTransfer;
using QuareFen.MSConnect.DeviceIdentification;
using QuareFen.Telemetry;
using QuareFen.Windows;
using QuareFen.Windows.DeviceIdentification;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Services;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using MSAppNS.WindowsStore;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using MSAppNS.WindowsStore.Uet;
using OfficeSuite.Settings;
using Prism.Events;
using QuareFen.Configuration.Installer;
using QuareFen.Constants;
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Logging;
using QuareFen.MSConnect;
using QuareFen.Wpf.Controls.Themes;
using QuareFen.Wpf.Themes;

namespace OfficeSuite.DependencyInjection
{
    public static class OfficeSuiteRegistrations
    {
        /// <summary>
        /// The log (one file per process), the messenger, the clock, the app's and the suite's
        /// settings, the local file system, the user's language, the application's lifetime, and the
        /// framework services the window, the file menu and the start-up dialogs ask for.
        /// </summary>
        public static IServiceCollection RegisterCommonDependencies(this IServiceCollection services, ProcessType processType, string processName)
        {
            var directory = PathConstants.ApplicationDataDirectory;
            return services
                .AddSingleton<ILogger>(_ => new QuareFenLoggerAdapter(new LoggerFactory().CreateZLogger(builder => builder
                    .SetMinimumLevel(LogLevel.Info)
                    .SetRollingFileName(Path.Combine(directory, "Logs", processName + ".log")))))
                .AddSingleton<IEventAggregator, EventAggregator>()
                .AddSingleton<IDispatcher, ApplicationDispatcher>()
                .AddSingleton<IDateTimeProvider, DateTimeProvider>()
                .AddSingleton<IApplicationSettingsRepository>(_ => new ApplicationSettingsRepository(Path.Combine(directory, processName + "-settings.json")))
                .AddSingleton<ISharedSettingsRepository>(_ => new SharedSettingsRepository(Path.Combine(directory, "..", "shared-settings.json")))
                .AddSingleton<IFileSystem, LocalFileSystem>()
                .AddSingleton<IUILanguageStore>(sp => new UILanguageStore(new UILanguageDefinitions(), new LanguageSettings(sp.GetService<ISharedSettingsRepository>())))
                .AddSingleton<IApplicationLifetime, ApplicationLifetime>()
                .AddTransient<IFileLocationFactory, FileLocationFactory>()
                .AddSingleton<ProfileImages>()
                .AddSingleton<IProfileImages, ProfileImages>()
                .AddSingleton(_ => System.Windows.Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher)
                .AddSingleton<IDeploymentContext, DeploymentContext>()
                .AddSingleton<ITelemetry, LoggerTelemetry>()
                .AddSingleton<IDeviceIdService>(_ => new DeviceIdService(processName, new DeviceIdProvider()))
                .AddSingleton<IHttpFileTransfer, HttpFileTransfer>()
                .AddSingleton<IDataShareService, DataShareService>()
                .AddSingleton<IOfficeSuiteUrlBuilder, MobiOfficeUrlBuilder>()
                .AddSingleton<IUpdateChannelStore, UpdateChannelStore>()
                .AddSingleton<IManageAccount, ManageAccount>()
                .AddSingleton<IEulaAdmission, EulaAdmission>()
                .AddSingleton<IPromotionsSettingsService, PromotionsSettingsService>()
                .AddSingleton<IPromotionsPanelViewModel, PromotionsPanelViewModel>()
                .AddSingleton<IPostLoadActionsDirectorSettings, PostLoadActionsDirectorSettings>()
                .AddSingleton<INavigationAnalyticsTracker, NavigationAnalyticsTracker>()
                .AddSingleton<IPackageUpdateStatusProvider, PackageUpdateStatusProvider>()
                .AddSingleton<IRecoveryFilesManager, RecoveryFilesManager>()
                .AddSingleton<IMobiDriveIntegration, MobiDriveIntegration>()
                .AddSingleton<IUriOpener, UriOpener>()
                .AddSingleton<IQuickInvoicePromoProvider, QuickInvoicePromoProvider>()
                .AddTransient<IBetaChannelViewModel, BetaChannelViewModel>();
        }

        public static IServiceCollection RegisterRecentFilesRepository(this IServiceCollection services) =>
            services.AddSingleton<IRecentFoldersStorage, RecentFoldersStorage>();

        /// <summary>
        /// The recent files list of the file menu, for the files of the given kind.
        /// </summary>
        public static IServiceCollection RegisterRecentFilesViewModel(this IServiceCollection services, string kind, IEnumerable<string> extensions) =>
            services.AddTransient<RecentFilesViewModel>();

        /// <summary>
        /// The themes the app shows: its settings, resources, images and what it supports.
        /// </summary>
        public static IServiceCollection RegisterThemesDependencies<TSettings, TResources, TSupport, TImages>(this IServiceCollection services)
            where TSettings : ThemesSettings
            where TResources : class
            where TSupport : class, IThemesSupport
            where TImages : class
        {
            return services
                .AddSingleton<IApplicationThemeStorage, ApplicationThemeStorage>()
                .AddSingleton<IThemesSupport, TSupport>()
                .AddSingleton<TSettings>()
                .AddSingleton<ThemesSettings, TSettings>()
                .AddSingleton<IApplicationThemesManager, TSettings>()
                .AddSingleton<TResources>()
                .AddSingleton<TImages>();
        }
    }

    public static class PlatformRegistrations
    {
        /// <summary>
        /// The feedback recorder sends to the maker's server, which is not here: its session is
        /// never available.
        /// </summary>
        public static IServiceCollection RegisterRecordFeedbackDependencies(this IServiceCollection services, bool messageLocked) =>
            services.AddSingleton<RecordFeedbackService>()
                .AddSingleton<IRecordFeedbackSession, RecordFeedbackService>()
                .AddSingleton<IRecordFeedbackDialogService, RecordFeedbackService>();

        public static IServiceCollection RegisterCommonPackageDependencies(this IServiceCollection services) => services;

        public static IServiceCollection RegisterCommonSideLoadingDependencies(this IServiceCollection services) =>
            services.AddTransient<IInstallDataRegistries, SideLoadingInstallDataRegistries>();

        public static IServiceCollection RegisterCommonDesktopDependencies(this IServiceCollection services) =>
            services.AddTransient<IInstallDataRegistries, DesktopInstallDataRegistries>();

        /// <summary>
        /// Analytics of packaged builds go to the log like the others.
        /// </summary>
        public static IServiceCollection RegisterUetConversionTracking(this IServiceCollection services, UetProductConfiguration configuration, UetProductConfiguration testConfiguration) =>
            services.AddSingleton(configuration)
                .AddSingleton<IUetTracker, UetTracker>();

        public static IServiceCollection RegisterCommonMicrosoftStoreDependencies(this IServiceCollection services) =>
            RegisterAccount(services)
                .AddSingleton<IMicrosoftStore, MicrosoftStore>()
                .AddSingleton<IPartnerProvider, NullUwpPartnerProvider>()
                .AddTransient<IUpgrader, UwpUpgraderViewModel>()
                .AddSingleton<ITrialAvailability, UwpTrialAvailability>()
                .AddSingleton<MSAppNS.Banderols.UI.IBanderolsViewModel, MSAppNS.WindowsStore.Banderols.UwpBanderolsViewModel>()
                .AddTransient<UwpUpgrader>();

        public static IServiceCollection RegisterCommonDesktopAndSideLoadingDependencies(this IServiceCollection services) =>
            RegisterAccount(services)
                .AddSingleton<IPartnerProvider, PartnerRegistryProvider>()
                .AddTransient<ICheckoutService, CheckoutService>()
                .AddTransient<IPricingInfoService, PricingInfoService>();

        private static IServiceCollection RegisterAccount(IServiceCollection services) =>
            services.AddSingleton<ApplicationMode>()
                .AddSingleton<IApplicationMode>(sp => sp.GetRequiredService<ApplicationMode>())
                .AddSingleton<MSConnectService>()
                .AddSingleton<IMSConnectService>(sp => sp.GetRequiredService<MSConnectService>())
                .AddSingleton<IUserProvider>(sp => sp.GetRequiredService<MSConnectService>())
                .AddSingleton<IWebUrlBuilder, WebUrlBuilder>()
                .AddSingleton<MSAppNS.Controls.Dialogs.FallbackPromo.IFallbackPromoAvailability, MSAppNS.Controls.Dialogs.FallbackPromo.FallbackPromoAvailability>()
                .AddSingleton<MSAppNS.Controls.Dialogs.Login.ILoginDataHandler, MSAppNS.Controls.Dialogs.Login.LoginDataHandler>()
                .AddSingleton(sp => new MSGA4AnalyticsImpl(sp.GetService<INavigationAnalyticsTracker>(), sp.GetService<ILogger>(), false))
                .AddSingleton<IGA4Analytics>(sp => sp.GetRequiredService<MSGA4AnalyticsImpl>())
                .AddSingleton<IWebPaywallService, WebPaywallService>()
                .AddSingleton<ITrialAvailabilityCache, TrialAvailabilityCache>()
                .AddSingleton<IPersonalPromoMonitoring, PersonalPromoMonitoring>()
                .AddSingleton<MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport.IFunctionalitySupport, MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport.FunctionalitySupport>();
    }

    /// <summary>
    /// The UI thread's dispatcher.
    /// </summary>
    public class ApplicationDispatcher : IDispatcher
    {
        public System.Windows.Threading.Dispatcher Dispatcher { get; } = System.Windows.Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher;

        public Task InvokeAsync(Action action) => Dispatcher.InvokeAsync(action).Task;
    }
}

namespace QuareFen.Core.Contracts.Interfaces
{
    /// <summary>
    /// The framework's own logger: the process's log file in the app's data folder.
    /// </summary>
    public class Logger() : QuareFenLoggerAdapter(new ZLoggerBuilder().SetRollingFileName(
        Path.Combine(PathConstants.ApplicationDataDirectory, "Logs", System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".log")));
}

namespace OfficeSuite.Localization
{
    /// <summary>
    /// The string sources of the app: the active localizer first, then each registered resource
    /// manager in turn; a key none knows stays as it is.
    /// </summary>
    public static class LocalizersRegistry
    {
        private static readonly List<IResourceManager> managers = new();

        public static Localizer ActiveLocalizer { get; set; }

        public static void Register(IEnumerable<IResourceManager> resourceManagers) => managers.AddRange(resourceManagers);

        public static string Localize(string key) => ActiveLocalizer?.Localize(key) ?? managers.Select(manager => manager.GetString(key)).FirstOrDefault(text => text != null) ?? key;

        public static IServiceCollection AddLocalizations(this IServiceCollection services, IEnumerable<IResourceManager> resourceManagers)
        {
            var list = resourceManagers.ToList();
            Register(list);
            return services.AddSingleton<IReadOnlyList<IResourceManager>>(list);
        }
    }
}
