/*
 * Stand-in for the maker's framework parts the notifier registers that stand on this
 * assembly's contracts: its container registrations (settings, connection, application mode,
 * clock), the analytics client (events go to the log, nothing is sent), the installer's data (from
 * the registry stand-in) and the file types the suite's apps open.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.AutoUpdate;
using MSAppNS.TagManager.Providers.ABTests;
using MSAppNS.TagManager.Providers.GoogleAnalytics;
using MSAppNS.Utils.Analytics;
using QuareFen.Configuration.Installer;
using QuareFen.Constants.AppInfo;
using QuareFen.Core.Contracts.DeviceIdentification;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Monetization.Premium;
using QuareFen.MSConnect;
using QuareFen.Windows;
using QuareFen.Windows.Device;
using QuareFen.Windows.Network;
using QuareFen.Windows.Registries;
using QuareFen.WindowsStore.Campaign;

namespace OfficeSuite.DependencyInjection
{
    using OfficeSuite.Settings;
    using QuareFen.Constants;
    using QuareFen.Core;
    using QuareFen.Diagnostics;

    public static class CommonLibraryRegistrations
    {
        public static IServiceCollection RegisterApplicationSettingsDependencies(this IServiceCollection services, string settingsPath) =>
            services.AddSingleton<IApplicationSettingsRepository>(_ => new ApplicationSettingsRepository(settingsPath));

        /// <summary>
        /// The settings the suite's apps share (beside the product's folder, where the editor keeps
        /// them), the process registry and what is disposed at shutdown.
        /// </summary>
        public static IServiceCollection RegisterCommonLibraryDependencies(this IServiceCollection services, ProcessType processType) =>
            services.AddSingleton<ISharedSettingsRepository>(_ => new SharedSettingsRepository(System.IO.Path.Combine(PathConstants.ApplicationDataDirectory, "..", "shared-settings.json")))
                .AddSingleton<IProcessRegistry, ProcessRegistry>()
                .AddSingleton<ApplicationShutDownDisposables>();

        /// <summary>
        /// Single sign-on is the account host's: signed out here, there is no store to register.
        /// </summary>
        public static IServiceCollection RegisterSingleSignStore(this IServiceCollection services) => services;

        /// <summary>
        /// The update channel is the updater's; the notifier neither reads nor changes it.
        /// </summary>
        public static IServiceCollection RegisterUpdateChannelStore(this IServiceCollection services) => services;

        public static IServiceCollection RegisterMsConnect(this IServiceCollection services) =>
            services.AddSingleton<IMSConnectService>(_ => new MSConnectService(MSAppNS.MSConnect.MSConnect.Instance.ApplicationMode));

        public static IServiceCollection RegisterDateTimeProvider(this IServiceCollection services) =>
            services.AddSingleton<IDateTimeProvider, DateTimeProvider>();

        /// <summary>
        /// The mode the connection keeps; with no purchase read it stays free, for the one-off
        /// edition too.
        /// </summary>
        public static IServiceCollection RegisterApplicationMode(this IServiceCollection services, bool isOneOffEdition) =>
            services.AddSingleton<IApplicationMode>(_ => MSAppNS.MSConnect.MSConnect.Instance.ApplicationMode);

        public static IServiceCollection RegisterMicrosoftStoreApplicationMode(this IServiceCollection services) =>
            services.RegisterApplicationMode(false);

        public static IServiceCollection RegisterSideLoadingGoogleAnalytics(this IServiceCollection services) =>
            services.AddSingleton<IGoogleAnalyticsConfig, SideLoadingGoogleAnalyticsConfig>();

        /// <summary>
        /// Sideloaded installs take the analytics configuration built in; it never changes.
        /// </summary>
        private sealed class SideLoadingGoogleAnalyticsConfig : IGoogleAnalyticsConfig
        {
            public event EventHandler Changed;
        }
    }
}

namespace QuareFen.GA4Analytics
{
    public interface IAnalyticsService
    {
        bool IsTrackingPaused { get; }
    }

    /// <summary>
    /// Holds the app's analytics events until they may be sent; tracking starts when resumed.
    /// </summary>
    public class AnalyticsService(string dataDirectory, ILogger logger, NetworkMonitor networkMonitor) : IAnalyticsService
    {
        public bool IsTrackingPaused { get; private set; }

        public void PauseTracking() => IsTrackingPaused = true;
    }

    public interface IAnalyticsTracker
    {
        void Track(string name, object[] values);
    }

    public interface ICountryCodeProvider
    {
    }

    public class CountryCodeProvider(QuareFen.MSConnect.Services.MSConnectApi api, IInstallDataRegistries installDataRegistries) : ICountryCodeProvider
    {
    }

    /// <summary>
    /// Sending to the analytics host is the network's: each event is written to the log instead.
    /// </summary>
    public class AnalyticsClient(ILogger logger, IGoogleAnalyticsConfig analyticsConfig, string source, IAnalyticsService analyticsService,
        IReferrerProvider referrerProvider, IABTestGroup abTestGroup, IDimensionChannelNameProvider channelNameProvider, int daysSinceFirstStartUp,
        IUpdateChannel updateChannel, IInstallDataRegistries installDataRegistries, IPremiumState premiumState, IMSConnectService msConnectService,
        IDeviceInfoLoader deviceInfoLoader, IDeviceIdProvider deviceIdProvider, IDeploymentContext deploymentContext, ICountryCodeProvider countryCodeProvider,
        MsConnectAppInfo appInfo, bool analyticsDebugView = false) : IAnalyticsTracker
    {
        public void Track(string name, object[] values) =>
            logger.LogInfo($"Analytics {source} {name}({string.Join(", ", values)}): {(analyticsService.IsTrackingPaused ? "held, tracking paused" : "not sent")}");
    }

    public class NavigationAwareAnalyticsClient(AnalyticsClient client) : INavigationAnalyticsTracker
    {
        public void Track(string name, object[] values) => client.Track(name, values);
    }

}

namespace QuareFen.Configuration.Installer
{
    using MSAppNS.TagManager.Utils;

    /// <summary>
    /// What the installer recorded under the product's registry key.
    /// </summary>
    public class DesktopInstallDataRegistries(ProductRegistryPair registryPair) : IInstallDataRegistries
    {
        public bool TryReadInstallData(string name, out string value) =>
            RegistryStore.TryReadRegistry(RegistryHive.CurrentUser, registryPair.UserKey, name, out value, RegistryView.Default);
    }

    public class SideLoadingInstallDataRegistries(ProductRegistryPair registryPair) : DesktopInstallDataRegistries(registryPair)
    {
    }

    public class MicrosoftStoreInstallDataRegistries(ProductRegistryPair registryPair) : DesktopInstallDataRegistries(registryPair)
    {
    }
}

namespace MSAppNS.OfficeSuiteUrl
{
    public class MobiOfficeUrlBuilder : IOfficeSuiteUrlBuilder
    {
    }
}

namespace QuareFen.Modules
{
    /// <summary>
    /// The file types each app of the suite opens.
    /// </summary>
    public static class ApplcationsExtensions
    {
        public static class OfficeSuiteApplications
        {
            public static bool IsSupportedPdfExtraExtension(string fileExtension) =>
                PDFCommon.Utils.PdfSupportedExtensions.AllSupportedExtensions.Contains(fileExtension, StringComparer.OrdinalIgnoreCase);
        }
    }
}

namespace MSAppNS.Utils.Analytics
{
    using QuareFen.Core.Contracts.Interfaces;
    using QuareFen.GA4Analytics;

    /// <summary>
    /// The analytics events, handed to the tracker; with no tracker they go nowhere.
    /// </summary>
    public class MSGA4AnalyticsImpl(IAnalyticsTracker tracker, ILogger logger, bool logTimeMeasurement) : IGA4Analytics
    {
        public void Track(string name, params object[] values) => tracker?.Track(name, values);
    }
}
