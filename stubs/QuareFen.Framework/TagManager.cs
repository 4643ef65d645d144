/*
 * Stand-in for the maker's tag-manager layer: the tag manager proxy contract, the base config
 * provider with its "...OrDefault" helpers (a tag's value when present, else the built-in default;
 * structured values are JSON), the configurations it serves and the provider interfaces.
 */
using System.Text.Json;
using MSAppNS;
using OfficeSuite.TagManager.AppLinks;
using OfficeSuite.TagManager.GoogleAnalytics;
using OfficeSuite.TagManager.GoPremium;
using OfficeSuite.TagManager.PurchaseNotification;
using OfficeSuite.TagManager.RateUs;
using OfficeSuite.TagManager.StartupLogin;
using OfficeSuite.TagManager.Trial;
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.Interfaces;
using ITagManagerProxy = OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy;

namespace OfficeSuite.TagManager.MsTagManager.Types
{
    /// <summary>
    /// The downloaded tag values; ValuesUpdated is raised when a new set arrives.
    /// </summary>
    public interface ITagManagerProxy
    {
        event EventHandler ValuesUpdated;

        bool TryGetString(string key, out string value);

        bool TryGetBool(string key, out bool value);

        bool TryGetInt(string key, out int value);

        /// <summary>
        /// Sets a data-layer variable that tag rules may match on; the stand-in proxies evaluate no
        /// rules, so their values do not depend on it.
        /// </summary>
        void UpdateDataLayerVariable(string name, string value)
        {
        }
    }
}

namespace QuareFen.Core.Contracts
{
    /// <summary>
    /// A value whose owner releases it on Dispose.
    /// </summary>
    public sealed class Owned<T>(T value, Action release = null) : IDisposable
    {
        public T Value { get; } = value;

        public void Dispose() => release?.Invoke();
    }
}

namespace QuareFen.Core.Contracts.Interfaces
{
    public interface IDispatcher
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread; with no UI thread it runs at once.
        /// </summary>
        Task InvokeAsync(Action action)
        {
            action();
            return Task.CompletedTask;
        }
    }
}

namespace MSAppNS
{
    public static partial class AppConfiguration
    {
        public static bool IsProductionEnvironment { get; set; } = true;

        /// <summary>
        /// Whether dialogs may open by themselves (rate us, offers).
        /// </summary>
        public static bool AutoDialogsEnabled { get; set; } = true;

        /// <summary>
        /// The Store's product ids; placeholders, none known here.
        /// </summary>
        public static string[] SupportedPdfExtraSubscriptionIds { get; set; } = [];

        public static string PdfExtraOneOffStoreProductId { get; set; } = string.Empty;

        public static int TipOfTheDayDialogDelayInMinutes { get; set; }
    }
}

namespace OfficeSuite.TagManager.GoPremium
{
    public sealed record GoPremiumConfiguration
    {
        public static GoPremiumConfiguration DefaultPdfExtra { get; } = new();
    }
}

namespace OfficeSuite.TagManager.Trial
{
    /// <summary>
    /// The built-in default grants no trial.
    /// </summary>
    public sealed record TrialConfiguration(bool IsTrialEnabled)
    {
        public static TrialConfiguration DefaultPdfExtra { get; } = new(false);
    }
}

namespace OfficeSuite.TagManager.StartupLogin
{
    public sealed record StartupLoginConfiguration(bool ShowAtStartup = false);
}

namespace OfficeSuite.TagManager.GoogleAnalytics
{
    public sealed record GoogleAnalyticsConfiguration(string Platform, bool IsProductionEnvironment);
}

namespace OfficeSuite.TagManager.AppLinks
{
    public sealed record InAppCartLinksConfig;

    public sealed record WebCartLinksConfig;
}

namespace OfficeSuite.TagManager.RateUs
{
    public sealed record RateUsConfiguration
    {
        public static RateUsConfiguration Default { get; } = new();
    }
}

namespace OfficeSuite.TagManager.PurchaseNotification
{
    public sealed class AbandonedPurchaseConfiguration(bool purchaseNotificationEnabled)
    {
        public static AbandonedPurchaseConfiguration Default { get; } = new(true);

        public bool PurchaseNotificationEnabled { get; } = purchaseNotificationEnabled;
    }
}

namespace OfficeSuite.TagManager.Firebase
{
    public interface IFireBaseConfig
    {
    }
}

namespace MSAppNS.TagManager.Providers.GoogleAnalytics
{
    public class GA4DefaultConfigFactory
    {
        public GoogleAnalyticsConfiguration GetUwpPdfExtraDefaultAnalyticsConfig() => new("uwp", true);

        public GoogleAnalyticsConfiguration GetWpfPdfExtraDefaultAnalyticsConfig(bool isProductionEnvironment) => new("wpf", isProductionEnvironment);
    }
}

namespace MSAppNS.TagManager.Providers.ABTests
{
    public interface IABTestGroup
    {
        string ABTestGroup { get; }
    }
}

namespace MSAppNS.Controls.Dialogs.GoPremium.GoPremiumConfigProvider
{
    public interface IGoPremiumConfigurationProvider
    {
    }
}

namespace MSAppNS.Controls.Dialogs.Trial.TrialConfigProvider
{
    public interface ITrialConfigurationProvider
    {
        bool IsTrialEnabled { get; }
    }
}

namespace MSAppNS.Controls.Dialogs.PersonalPromo
{
    public interface IPersonalPromoAdmission
    {
        bool HasPersonalPromo { get; }
    }
}

namespace MSAppNS.TagManager.Providers.AppLinks
{
    public interface IAppLinksConfigProvider
    {
        string GetWhatIsNewUrl();
    }

    public interface IPdfExtraAppLinksConfigProvider : IAppLinksConfigProvider
    {

        string GetContactSupportUrl();
    }

    public interface ICartLinksConfigProvider
    {
        WebCartLinksConfig GetWebCartLinksConfig();
    }
}

namespace MSAppNS.TagManager.Providers.RateUs
{
    public interface IRateUsConfigurationProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.PurchaseNotification
{
    public interface IAbandonedPurchaseConfigProvider
    {
        AbandonedPurchaseConfiguration GetAbandonedPurchaseConfig();
    }
}

namespace MSAppNS.TagManager.Providers.Promotions
{
    public interface IPromotionsVersionConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers
{
    /// <summary>
    /// Creates the tag manager (at once when initializeOnStart, else on first use), lets
    /// subclasses seed it in OnTagManagerInitialize, and raises Changed when its values update.
    /// </summary>
    public abstract class TagManagerConfigProvider : IChangeable, ITagManagerBoolProvider, ITagManagerSetup, GoogleAnalytics.IGoogleAnalyticsConfig,
        StartupLogin.IStartupLoginConfigurationProvider
    {
        private readonly Lazy<Owned<ITagManagerProxy>> msTagManager;

        protected TagManagerConfigProvider(Func<Owned<ITagManagerProxy>> createMsTagManager, IDispatcher dispatcher, bool initializeOnStart)
        {
            msTagManager = new Lazy<Owned<ITagManagerProxy>>(() =>
            {
                var owned = createMsTagManager();
                owned.Value.ValuesUpdated += (_, _) => OnConfigChanged();
                OnTagManagerInitialize(owned.Value);
                return owned;
            });

            if (initializeOnStart)
                _ = msTagManager.Value;
        }

        public event EventHandler Changed;

        protected ITagManagerProxy MsTagManager => msTagManager.Value.Value;

        protected virtual void OnTagManagerInitialize(ITagManagerProxy tagManagerProxy)
        {
        }

        protected void OnConfigChanged() => Changed?.Invoke(this, EventArgs.Empty);

        protected string GetMsTagManagerAbTestGroupOrDefault() => GetStringOrDefault("abTestGroup", string.Empty);

        protected bool UseWebCartOrDefault() => MsTagManager.TryGetBool("useWebCart", out bool useWebCart) && useWebCart;

        protected string GetWhatIsNewUrlOrDefault() => GetStringOrDefault("whatIsNewUrl", "https://www.pdfproduct.example/whatsnew");

        protected string GetAccountDashboardUrlOrDefault() => GetStringOrDefault("accountDashboardUrl", "https://accounts.vendor.example/dashboard");

        protected string GetMobiDriveDownloadUrlOrDefault() => GetStringOrDefault("mobiDriveDownloadUrl", "https://drive.vendor.example/download");

        protected uint GetMsConnectPromotionsVersionOrDefault() => MsTagManager.TryGetInt("msConnectPromotionsVersion", out int version) ? (uint)version : 0;

        protected GoPremiumConfiguration GetGoPremiumConfigurationOrDefault(GoPremiumConfiguration defaultConfiguration) => GetJsonOrDefault("goPremiumConfiguration", () => defaultConfiguration);

        protected TrialConfiguration GetTrialConfigurationOrDefault(TrialConfiguration defaultConfiguration) => GetJsonOrDefault("trialConfiguration", () => defaultConfiguration);

        protected StartupLoginConfiguration GetStartupLoginConfigOrDefault() => GetJsonOrDefault("startupLoginConfiguration", () => new StartupLoginConfiguration());

        protected GoogleAnalyticsConfiguration GetAnalyticsConfigOrDefault(Func<GoogleAnalyticsConfiguration> defaultConfiguration) => GetJsonOrDefault("analyticsConfiguration", defaultConfiguration);

        protected InAppCartLinksConfig GetCartLinksConfigOrDefault() => GetJsonOrDefault("inAppCartLinks", () => new InAppCartLinksConfig());

        protected WebCartLinksConfig GetWebCartLinksConfigOrDefault() => GetJsonOrDefault("webCartLinks", () => new WebCartLinksConfig());

        public bool TryGetBool(string key, out bool value) => MsTagManager.TryGetBool(key, out value);

        public StartupLoginConfiguration GetStartupLoginConfig() => GetStartupLoginConfigOrDefault();

        protected int GetWebCartTimeoutOrDefault() => MsTagManager.TryGetInt("webCartTimeoutInMinutes", out int minutes) ? minutes : 10;

        protected bool IsInAppFeedbackRecorderEnabledOrDefault() => GetBoolOrDefault("isInAppFeedbackRecorderEnabled", false);

        protected bool ShowFeedbackPopOverOrDefault() => GetBoolOrDefault("showFeedbackPopOver", false);

        protected bool GetIsTranslationEnabledOrDefault(bool defaultValue) => GetBoolOrDefault("isTranslationEnabled", defaultValue);

        protected bool GetEnforceBetaChannelOrDefault(bool defaultValue) => GetBoolOrDefault("enforceBetaChannel", defaultValue);

        protected bool GetIsCelloReferralEnabledOrDefault(bool defaultValue) => GetBoolOrDefault("isCelloReferralEnabled", defaultValue);

        protected bool UsePackageTempOrDefault() => GetBoolOrDefault("usePackageTemp", false);

        protected QuickInvoice.QuickInvoiceConfiguration GetQuickInvoiceConfigurationOrDefault() => GetJsonOrDefault("quickInvoiceConfiguration", () => new QuickInvoice.QuickInvoiceConfiguration());

        protected OfficeSuite.TagManager.Translation.PDFTranslationConfiguration GetPDFTranslationConfigOrDefault() => GetJsonOrDefault("pdfTranslationConfiguration", () => new OfficeSuite.TagManager.Translation.PDFTranslationConfiguration());

        protected OfficeSuite.TagManager.MsiMigration.MsiMigrationCleanupConfig GetMigrationCleanupConfigOrDefault(OfficeSuite.TagManager.MsiMigration.MsiMigrationCleanupConfig defaultConfiguration) => GetJsonOrDefault("msiMigrationCleanupConfig", () => defaultConfiguration);

        protected OfficeSuite.TagManager.FallbackPromo.FallbackOfferConfiguration GetFallbackOfferConfigurationOrDefault(OfficeSuite.TagManager.FallbackPromo.FallbackOfferConfiguration defaultConfiguration) => GetJsonOrDefault("fallbackOfferConfiguration", () => defaultConfiguration);

        protected OfficeSuite.TagManager.UserResearch.UserResearchConfiguration GetUserResearchConfigOrDefault() => GetJsonOrDefault("userResearchConfiguration", () => new OfficeSuite.TagManager.UserResearch.UserResearchConfiguration());

        protected WebPaywallConfig GetWebPaywallConfigOrDefault(WebPaywallConfig defaultConfiguration) => GetJsonOrDefault("webPaywallConfig", () => defaultConfiguration);

        protected OfficeSuite.TagManager.FileMenu.FileMenuConfiguration GetFileMenuConfigurationOrDefault() => GetJsonOrDefault("fileMenuConfiguration", () => new OfficeSuite.TagManager.FileMenu.FileMenuConfiguration());

        private bool GetBoolOrDefault(string key, bool defaultValue) => MsTagManager.TryGetBool(key, out bool value) ? value : defaultValue;

        private string GetStringOrDefault(string key, string defaultValue) => MsTagManager.TryGetString(key, out string value) ? value : defaultValue;

        private T GetJsonOrDefault<T>(string key, Func<T> defaultValue) => MsTagManager.TryGetString(key, out string json) ? JsonSerializer.Deserialize<T>(json) : defaultValue();
    }
}
