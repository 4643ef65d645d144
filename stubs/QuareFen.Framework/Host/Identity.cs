/*
 * Stand-ins for the maker's product identity and analytics contracts that the service host's
 * composition names: app ids, analytics configurations, device identification, display language,
 * product settings, partner and single-app checks, uninstall consumers, background tasks and
 * startup steps. The host's services reach none of them; they carry only what the composition
 * reads.
 */
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Core.Contracts.DeviceIdentification;

namespace QuareFen.Constants.AppInfo
{
    public sealed record MsConnectAppInfo(string AppId);
}

namespace QuareFen.Constants
{
    using QuareFen.Constants.AppInfo;

    public static class MsConnectAppInfos
    {
        public static readonly MsConnectAppInfo GalleTra = new("com.quarefen.windows.galletra");
        public static readonly MsConnectAppInfo GalleTraMicrosoftStore = new("com.quarefen.windows.store.galletra");
    }
}

namespace QuareFen.Constants.Analytics
{
    public sealed record DefaultAnalyticsConfiguration(string Name);

    public static class DefaultAnalyticsConfigurations
    {
        public static readonly DefaultAnalyticsConfiguration SolvaLio = new(nameof(SolvaLio));
    }
}

namespace QuareFen.Services.Analytics
{
    using QuareFen.Windows.Packages;

    public sealed record ServiceHostAnalyticsSettings(string AppId);

    public class UninstallAnalyticsEventSender : IPackageUninstallConsumer
    {
    }
}

namespace QuareFen.Core.Contracts
{
    public sealed class Owned<T>(T value)
    {
        public T Value { get; } = value;
    }

    public static class Ownership
    {
        public static Owned<T> Transfer<T>(T value) => new(value);
    }
}

namespace QuareFen.Core.Contracts.DeviceIdentification
{
    public interface IDeviceIdProvider
    {
    }

    public interface IDeviceIdService
    {
    }
}

namespace QuareFen.Windows.DeviceIdentification
{
    public class DeviceIdProvider : IDeviceIdProvider
    {
    }
}

namespace QuareFen.MSConnect.DeviceIdentification
{
    public class DeviceIdService(string appId, IDeviceIdProvider deviceIdProvider) : IDeviceIdService
    {
    }
}

namespace QuareFen.Platform
{
    public interface IFourLetterLanguageProvider
    {
    }

    public class DisplayLanguageProvider(string langCode) : IFourLetterLanguageProvider
    {
    }
}

namespace QuareFen.Configuration.LocalStorageSettings
{
    public enum DataLoadingMode
    {
        Immediately,
    }
}

namespace OfficeSuite.Settings
{
    public interface IUILanguageDetails
    {
        string LangCode { get; }
    }

    public interface ISharedSettingsRepository
    {
        T Read<T>(DataLoadingMode dataLoadingMode);
    }
}

namespace MSAppNS.Partners
{
    public interface IPartnerProvider
    {
    }

    public class PartnerRegistryProvider : IPartnerProvider
    {
    }

    public class NullUwpPartnerProvider : IPartnerProvider
    {
    }
}

namespace MSAppNS.Installations
{
    public interface ISingleAppChecker
    {
    }

    public class DraraTorSideloadingSingleAppChecker : ISingleAppChecker
    {
    }

    public class NullSingleAppChecker : ISingleAppChecker
    {
    }
}

namespace QuareFen.Windows.Packages
{
    public interface IPackageUninstallConsumer
    {
    }

    public class NullPackageUninstallConsumer : IPackageUninstallConsumer
    {
    }
}

namespace QuareFen.Windows.BackgroundTasks
{
    public class BackgroundTaskDefinition
    {
    }

    public class DisasterRecoveryBackgroundTaskDefinition : BackgroundTaskDefinition
    {
    }
}

namespace QuareFen.Windows
{
    public interface IStartupStep
    {
    }
}

namespace QuareFen.Services.StartupSteps
{
    using QuareFen.Windows;

    public class CreateConfigurationData : IStartupStep
    {
    }

    public class RaiseInitializationCompletedEvent : IStartupStep
    {
    }

    public class RaiseMsixMigrationFinishedEvent : IStartupStep
    {
    }
}

namespace OfficeSuite.TagManager.MsTagManager.Types
{
    public interface ITagManagerProxy
    {
    }
}

namespace QuareFen.Windows.TagManager
{
    using OfficeSuite.TagManager.MsTagManager.Types;

    public class TagManagerProxy(string productDirectory) : ITagManagerProxy
    {
    }
}

namespace QuareFen.TagManagerDownloader.Service
{
    using OfficeSuite.TagManager.MsTagManager.Types;
    using QuareFen.Windows.TagManager;

    public class TagManagerProxyFactory
    {
        public ITagManagerProxy Create(string productDirectory) => new TagManagerProxy(productDirectory);
    }
}

namespace PDF.DotNet.Core
{
    public static class MSEnvironment
    {
        /// <summary>
        /// The product's data folder under the user's local application data.
        /// </summary>
        public static string GetProductDirectory(string settingsDirectoryName) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), settingsDirectoryName);
    }
}
