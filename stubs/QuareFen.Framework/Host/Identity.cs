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
    /// <summary>
    /// Many types here have empty bodies; those with code read local state again on each call: the
    /// UI language from a settings repository under the category IUILanguageDetails, the partner
    /// from a registry-key file, and tag values from TagManager.json in the product folder, with
    /// the data folder itself under local application data.
    /// </summary>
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
        public static readonly DefaultAnalyticsConfiguration PdfExtra = new(nameof(PdfExtra));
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

namespace OfficeSuite.Settings
{
    public interface IUILanguageDetails
    {
        string LangCode { get; }
    }

    /// <summary>
    /// The UI language setting, stored under the category "IUILanguageDetails"; English until set.
    /// </summary>
    public static class IUILanguageDetailsExtensions
    {
        private sealed class Factory : ISettingsFactory<IUILanguageDetails>
        {
            public IUILanguageDetails CreateSettings() => new Details();
        }

        private sealed class Details : QuareFen.Configuration.LocalStorageSettings.Settings, IUILanguageDetails
        {
            private static readonly QuareFen.LocalStorage.Key LangCodeKey = new(nameof(LangCode), nameof(IUILanguageDetails));

            public string LangCode => GetProperty<string>(nameof(LangCode));

            protected override T GetDefaultValue<T>(string propertyName) => (T)(object)"en-US";

            protected override IReadOnlyCollection<QuareFen.LocalStorage.Key> GetKeys() => [LangCodeKey];

            /// <summary>
            /// Every property name resolves to the one language key, so any name reads the stored
            /// language code.
            /// </summary>
            protected override QuareFen.LocalStorage.Key GetKey(string propertyName) => LangCodeKey;
        }

        public static T Read<T>(this ISettingsRepository repository, DataLoadingMode dataLoadingMode)
            where T : class, IUILanguageDetails
        {
            return repository.Load<IUILanguageDetails>(new Factory(), dataLoadingMode) as T;
        }
    }
}

namespace MSAppNS.Partners
{
    public interface IPartnerProvider
    {
        bool TryProvide(out PartnerName partnerName);
    }

    /// <summary>
    /// The partner the installer recorded in the registry, if any.
    /// </summary>
    public partial class PartnerRegistryProvider : IPartnerProvider
    {
        public bool TryProvide(out PartnerName partnerName)
        {
            // A stored value of 0 counts as no partner, the same as a missing key or file.
            bool found = new QuareFen.Windows.Registries.RegistryKey("Software\\QuareFen\\Partner").TryGetValue("PartnerName", out int value) && value != 0;
            partnerName = found ? (PartnerName)value : PartnerName.None;
            return found;
        }
    }

    public class NullUwpPartnerProvider : IPartnerProvider
    {
        public bool TryProvide(out PartnerName partnerName)
        {
            partnerName = PartnerName.None;
            return false;
        }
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

namespace QuareFen.Windows.TagManager
{
    using System.Text.Json;
    using OfficeSuite.TagManager.MsTagManager.Types;

    /// <summary>
    /// The tag values last downloaded into the product's folder (TagManager.json); none until then.
    /// </summary>
    public class TagManagerProxy(string productDirectory) : ITagManagerProxy
    {
        public event EventHandler ValuesUpdated;

        /// <summary>
        /// The file is read and parsed again on every lookup, so a newer download shows at the next
        /// call; a missing file or key gives false with value left at default.
        /// </summary>
        private bool TryGet<T>(string key, out T value)
        {
            var path = Path.Combine(productDirectory, "TagManager.json");
            value = default!;
            if (!File.Exists(path) || !JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))!.TryGetValue(key, out var element))
            {
                return false;
            }

            value = element.Deserialize<T>()!;
            return true;
        }

        public bool TryGetString(string key, out string value) => TryGet(key, out value);

        public bool TryGetBool(string key, out bool value) => TryGet(key, out value);

        public bool TryGetInt(string key, out int value) => TryGet(key, out value);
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
