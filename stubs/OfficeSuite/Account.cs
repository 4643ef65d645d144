/*
 * Stand-in for the maker's account-side services the editor names: purchase verification,
 * sign-in stores and authorizations, the web paywall, file transfer and sharing, the quick-invoice promo, stored settings of the start-up dialogs and the
 * small identity contracts the container registers. Nothing here reaches a server: the user stays
 * signed out and unpaid, a purchase verifier refuses what the Store does not show as owned.
 */
using MSAppNS.AppMode;
using MSAppNS.Utils.Analytics;
using OfficeSuite.TagManager.AppLinks;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;

namespace MSAppNS.AppMode.Purchases
{
    public interface IPurchaseVerifier
    {
    }

    /// <summary>
    /// The features of a product that make its user premium, and its one-off edition.
    /// </summary>
    public abstract class PurchaseVerifier : IPurchaseVerifier
    {
        protected abstract IEnumerable<string> PremiumFeatures { get; }

        public abstract string OneOffEdition { get; }

        public abstract string PdfConvertFeature { get; }

        protected abstract IEnumerable<string> ProductPremiumFeatures { get; }

        protected abstract IEnumerable<string> PreviousOneOffs { get; }
    }
}

namespace MSAppNS.TagManager.Providers.Prepaid
{
    public interface IWebPaywallService
    {
        Task Open(string clickedBy, GA4UserFlowData userFlowData, WebPaywallConfig webPaywallConfig);
    }

    /// <summary>
    /// Opens the paywall page in the browser when one is configured.
    /// </summary>
    public class WebPaywallService : IWebPaywallService
    {
        public Task Open(string clickedBy, GA4UserFlowData userFlowData, WebPaywallConfig webPaywallConfig)
        {
            if (Uri.TryCreate(webPaywallConfig.Url, UriKind.Absolute, out var uri))
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = uri.AbsoluteUri, UseShellExecute = true });

            return Task.CompletedTask;
        }
    }
}

namespace QuareFen.MSConnect.SingleSign
{
    public interface ISingleSignStore
    {
    }
}

namespace QuareFen.Authorization.AppleApi
{
    public class AppleAuthorization
    {
    }
}

namespace QuareFen.Authorization.FacebookApi
{
    public class FacebookAuthorization
    {
    }
}

namespace OfficeSuite.MSConnect.FileTransfer
{
    public interface IHttpFileTransfer
    {
    }

    public interface IDataShareService
    {
    }

    public class HttpFileTransfer : IHttpFileTransfer
    {
    }

    public class DataShareService : IDataShareService
    {
    }
}

namespace MSAppNS.QuickInvoice
{
    public interface IQuickInvoicePromoProvider
    {
        event EventHandler Changed;

        bool IsAvailable { get; }

        Task OpenAsync(CancellationToken token);
    }

    /// <summary>
    /// The quick-invoice app promo; its service offers nothing here.
    /// </summary>
    public class QuickInvoicePromoProvider : IQuickInvoicePromoProvider
    {
        public event EventHandler Changed;

        public bool IsAvailable => false;

        public Task OpenAsync(CancellationToken token) => Task.CompletedTask;
    }
}

namespace MSAppNS.Settings
{
    using QuareFen.LocalStorage;

    public interface IMsiCleanupDialogSettings
    {
        int DisplayCount { get; set; }
    }

    public interface IFallbackPromoSettings
    {
        DateTime FallbackLastDisplayedUtc { get; set; }
    }

    /// <summary>
    /// The start-up dialogs' stored settings, each in the category named after its interface.
    /// </summary>
    public static class DialogSettingsExtensions
    {
        public static T Read<T>(this ISettingsRepository repository) where T : class, IMsiCleanupDialogSettings => repository.Load(new Factory<IMsiCleanupDialogSettings, MsiCleanupDialogSettings>()) as T;

        public static void Write(this ISettingsRepository repository, Action<IFallbackPromoSettings> action) => repository.LoadAndStoreAtomic(action, new Factory<IFallbackPromoSettings, FallbackPromoSettings>());

        private sealed class Factory<TSettings, TImplementation> : ISettingsFactory<TSettings> where TImplementation : TSettings, new()
        {
            public TSettings CreateSettings() => new TImplementation();
        }

        private abstract class SettingsOf(string category) : QuareFen.Configuration.LocalStorageSettings.Settings
        {
            protected override T GetDefaultValue<T>(string propertyName) => default;

            protected override IReadOnlyCollection<Key> GetKeys() => GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly).Select(p => GetKey(p.Name)).ToList();

            protected override Key GetKey(string propertyName) => new(propertyName, category);
        }

        private sealed class MsiCleanupDialogSettings() : SettingsOf(nameof(IMsiCleanupDialogSettings)), IMsiCleanupDialogSettings
        {
            public int DisplayCount { get => GetProperty<int>(nameof(DisplayCount)); set => SetProperty(value, nameof(DisplayCount)); }
        }

        private sealed class FallbackPromoSettings() : SettingsOf(nameof(IFallbackPromoSettings)), IFallbackPromoSettings
        {
            public DateTime FallbackLastDisplayedUtc { get => GetProperty<DateTime>(nameof(FallbackLastDisplayedUtc)); set => SetProperty(value, nameof(FallbackLastDisplayedUtc)); }
        }
    }
}

namespace MSAppNS.Analytics
{
    public interface IProductId
    {
    }
}

namespace MSAppNS.AppLocking.Interfaces
{
    /// <summary>
    /// Tells whether a feature is locked for the user's mode.
    /// </summary>
    public interface IFeatureLocker
    {
        bool IsLocked(string featureId);
    }
}

namespace MSAppNS.Trial
{
    public interface IApplicationModeSettings
    {
    }

    public class ApplicationModeSettings : IApplicationModeSettings
    {
    }
}

namespace MSAppNS.Utils.EmailAttachment
{
    /// <summary>
    /// The body of the e-mail a document is shared with.
    /// </summary>
    public class ShareMessageBodyProvider
    {
    }
}

namespace MSAppNS.Storage.Interfaces
{
    public interface ILocalAppData
    {
        string Path { get; }
    }

    /// <summary>
    /// The app's folder under the user's local application data.
    /// </summary>
    public class LocalAppData(string appDirectoryName) : ILocalAppData
    {
        public string Path { get; } = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuareFen", appDirectoryName);
    }
}

namespace MSAppNS.Partners.UpSwell
{
    public interface IClientInstalledDataSender
    {
    }
}

namespace MSAppNS.TagManager.Providers.ITagManagerProxy
{
    using Microsoft.Extensions.DependencyInjection;
    using QuareFen.Core.Contracts;
    using QuareFen.Windows.TagManager;
    using Proxy = OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy;

    public static class TagManagerProxyRegistration
    {
        /// <summary>
        /// Registers the factory of the tag manager: the values last downloaded into the app's data folder.
        /// </summary>
        public static IServiceCollection RegisterTagManagerProxyFactory(this IServiceCollection services)
        {
            return services.AddSingleton<Func<Owned<Proxy>>>(_ => () => new Owned<Proxy>(new TagManagerProxy(PathConstants.ApplicationDataDirectory)));
        }
    }
}

namespace MSAppNS.TagManager.Utils
{
    using System.IO;
    using System.Text.Json;
    using Microsoft.Win32;

    /// <summary>
    /// Named values under a registry path, kept as JSON files under the Windows stand-in's folder.
    /// </summary>
    public static class RegistryStore
    {
        public static bool TryReadRegistry<T>(RegistryHive hive, string path, string name, out T value, RegistryView view)
        {
            value = default;
            var values = Load(hive, path);
            if (!values.TryGetValue(name, out var element))
                return false;

            value = element.Deserialize<T>();
            return true;
        }

        public static bool TryWriteRegistry<T>(RegistryHive hive, string path, string name, T value, RegistryView view)
        {
            var values = Load(hive, path);
            values[name] = JsonSerializer.SerializeToElement(value);
            var file = FileOf(hive, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
            return true;
        }

        private static string FileOf(RegistryHive hive, string path) => Path.Combine(global::Windows.StandIn.Folder, "Registry", hive + "_" + path.Replace('\\', '_') + ".json");

        private static Dictionary<string, JsonElement> Load(RegistryHive hive, string path)
        {
            var file = FileOf(hive, path);
            return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : [];
        }
    }
}
