/*
 * Stand-in for the rest of the maker's tag-manager layer the editor names: the configurations its
 * providers serve (each with the built-in default used when no tag is set) and the provider
 * interfaces the editor's config provider implements and its services read.
 */
using OfficeSuite.TagManager.AppLinks;
using OfficeSuite.TagManager.FallbackPromo;
using OfficeSuite.TagManager.FileMenu;
using OfficeSuite.TagManager.LoyaltyPromo;
using OfficeSuite.TagManager.MsiMigration;
using OfficeSuite.TagManager.ProofingOptions;
using OfficeSuite.TagManager.StartupLogin;
using OfficeSuite.TagManager.Translation;
using OfficeSuite.TagManager.UserResearch;

namespace OfficeSuite.TagManager.HelpCenter
{
    /// <summary>
    /// The help center's addresses; a value that is empty or not an absolute address is replaced by
    /// the product's default.
    /// </summary>
    public abstract class HelpCenterConfiguration(bool isInAppFeedbackRecorderEnabled, bool showFeedbackPopOver)
    {
        public string VideoTutorialsUrl { get; protected set; }

        public string UserGuideUrl { get; protected set; }

        public string HelpCenterUrl { get; protected set; }

        public string BlogUrl { get; protected set; }

        public string ContactSupportUrl { get; protected set; }

        public string ProvideFeedbackUrl { get; protected set; }

        public string FeedbackVideoRecordUrl { get; protected set; }

        protected static bool ShouldUseDefault(string url) => !Uri.TryCreate(url, UriKind.Absolute, out _);

        protected static string UseOrDefault(string url, string defaultUrl) => ShouldUseDefault(url) ? defaultUrl : url;
    }
}

namespace OfficeSuite.TagManager.FallbackPromo
{
    public sealed record FallbackOfferConfiguration(bool IsEnabled, string DiscountCode)
    {
        public static FallbackOfferConfiguration DefaultMobiPDF { get; } = new(false, string.Empty);
    }
}

namespace OfficeSuite.TagManager.FileMenu
{
    public sealed record FileMenuConfiguration(bool ShowQuickInvoice = false);
}

namespace OfficeSuite.TagManager.LoyaltyPromo
{
    public sealed record LoyaltyPromoConfiguration(bool IsEnabled, int DialogFrequencyDays, int OldSubscriptionThresholdDays, string PromoUrl, string DiscountPercentage)
    {
        public static LoyaltyPromoConfiguration DefaultMobiPDF { get; } = new(false, 7, 365, "https://www.vendor.example/mobioffice", "50");
    }
}

namespace OfficeSuite.TagManager.ProofingOptions
{
    public sealed record ProofingOptionsConfiguration
    {
        public static ProofingOptionsConfiguration Default { get; } = new();
    }
}

namespace OfficeSuite.TagManager.Translation
{
    public sealed record PDFTranslationConfiguration(int MaxPages = 0);
}

namespace OfficeSuite.TagManager.UserResearch
{
    public sealed record UserResearchConfiguration(bool IsEnabled = false, string Url = null);
}

namespace OfficeSuite.TagManager.MsiMigration
{
    public sealed record MsiMigrationCleanupConfig(bool IsEnabled)
    {
        public static MsiMigrationCleanupConfig DefaultMobiPDF { get; } = new(false);
    }
}

namespace OfficeSuite.TagManager.AppLinks
{
    public sealed record WebPaywallConfig(bool UseWebPaywall, string Url)
    {
        public static WebPaywallConfig Default { get; } = new(false, null);
    }
}

namespace MSAppNS.TagManager.Providers
{
    /// <summary>
    /// A source whose values can change; Changed is raised after they do.
    /// </summary>
    public interface IChangeable
    {
        event EventHandler Changed;
    }

    public interface ITagManagerBoolProvider
    {
        bool TryGetBool(string key, out bool value);
    }

    /// <summary>
    /// The tag manager set up for the product (the config provider that seeds its data layer).
    /// </summary>
    public interface ITagManagerSetup
    {
    }

    public interface ITempPathConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.GoogleAnalytics
{
    /// <summary>
    /// The analytics configuration source; Changed tells that the configuration may differ.
    /// </summary>
    public interface IGoogleAnalyticsConfig : IChangeable
    {
    }
}

namespace MSAppNS.TagManager.Providers.BetaUsers
{
    public interface IBetaChannelConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.FallbackPromo
{
    public interface IFallbackOfferConfigProvider
    {
        FallbackOfferConfiguration GetFallbackOfferConfiguration();
    }
}

namespace MSAppNS.TagManager.Providers.HelpCenter
{
    public interface IFileMenuConfigurationProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.IAP
{
    public interface IUseOldMonetizationImages
    {
    }
}

namespace MSAppNS.TagManager.Providers.MessageBox
{
    public interface IMsiMigrationCleanupConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.ProofingOptions
{
    public interface IProofingOptionsConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.QuickInvoice
{
    public sealed record QuickInvoiceConfiguration(bool IsEnabled = false, string Url = null);

    public interface IQuickInvoiceConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.Referral
{
    public interface ICelloReferralConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.Translation
{
    public interface ITranslationConfigProvider : MSAppNS.TagManager.Providers.IChangeable
    {
        bool GetIsTranslationEnabled();
    }
}

namespace MSAppNS.TagManager.Providers.UserResearch
{
    public interface IUserResearchConfigurationProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.StartupLogin
{
    public interface IStartupLoginConfigurationProvider
    {
        StartupLoginConfiguration GetStartupLoginConfig();
    }
}

namespace MSAppNS.TagManager.Providers.AppLinks
{
    public interface IWebPaywallConfigProvider
    {
        WebPaywallConfig GetWebPaywallConfig();
    }

    public interface IWebCartWaitingConfig
    {
    }

    public interface IOfficeSuiteAppsLinksConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Configurations.OneOffDownload
{
    public interface IOneOffDownloadUrlConfigProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.InApps
{
    /// <summary>
    /// The in-app products the app sells.
    /// </summary>
    public interface IInApps
    {
        IEnumerable<string> InApps();
    }

    public interface IFeaturedInApp
    {
        string GetFeaturedInApp();
    }
}
