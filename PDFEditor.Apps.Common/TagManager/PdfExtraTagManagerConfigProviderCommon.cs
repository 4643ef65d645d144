/*
 * Answers the editor's feature-configuration interfaces from remote tag-manager values, falling
 * back to built-in defaults when a value is absent. Most members delegate to base-class helpers
 * whose names end in OrDefault. The rest read named keys directly through the inherited
 * MsTagManager with TryGetString, TryGetBool or TryGetInt. Every getter reads again on each call
 * and keeps no state of its own. As an ILongTermFreeUserPromoConfigProvider, its promo
 * configuration is what LongTermFreeUserPromoStateProvider.GetState checks the stored display
 * counters against.
 */
using System;
using OfficeSuite.TagManager.AppLinks;
using OfficeSuite.TagManager.GoogleAnalytics;
using OfficeSuite.TagManager.GoPremium;
using OfficeSuite.TagManager.PurchaseNotification;
using OfficeSuite.TagManager.RateUs;
using OfficeSuite.TagManager.StartupLogin;
using OfficeSuite.TagManager.Trial;
using MSAppNS;
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Providers.ABTests;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.TagManager.Providers.GoogleAnalytics;
using MSAppNS.TagManager.Providers.RateUs;
using MSAppNS.Controls.Dialogs.GoPremium.GoPremiumConfigProvider;
using MSAppNS.Controls.Dialogs.Trial.TrialConfigProvider;
using OfficeSuite.Localization;
using MSAppNS.TagManager.Providers.Promotions;
using PDFEditor.Apps.Common.TagManager.Configurations;
using MSAppNS.Utils.Analytics;
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Windows;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.TagManager.Providers.ReceivedFilesNotification;
using OfficeSuite.TagManager.Firebase;
using MSAppNS.Controls.Dialogs.PersonalPromo;

namespace PDFEditor.Apps.Common.TagManager
{
    public class PdfExtraTagManagerConfigProviderCommon
        : TagManagerConfigProvider,
          IABTestGroup,
          IGoPremiumConfigurationProvider,
          ITrialConfigurationProvider,
          IPdfExtraAppLinksConfigProvider,
          IRateUsConfigurationProvider,
          IPersonalPromoAdmission,
          ILongTermFreeUserPromoConfigProvider,
          ILongTermFreeUserPromoNotificationConfigProvider,
          ICartLinksConfigProvider,
          IAbandonedPurchaseConfigProvider,
          IReceivedFilesNotificationConfigProvider,
          IPromotionsVersionConfigProvider,
          IFireBaseConfig
    {
        /// <summary>
        /// The true flag is passed through to the base class.
        /// </summary>
        public PdfExtraTagManagerConfigProviderCommon(Func<Owned<OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy>> createMsTagManager, IDispatcher dispatcher)
            : base(createMsTagManager, dispatcher, true)
        {
        }

        public string ABTestGroup => GetMsTagManagerAbTestGroupOrDefault();

        /// <summary>
        /// Goes through GetTrialConfig on every read, so a change in the remote trial configuration
        /// shows up without any caching here.
        /// </summary>
        public bool IsTrialEnabled => GetTrialConfig().IsTrialEnabled;

        /// <summary>
        /// Always false, so personal promos are never admitted here.
        /// </summary>
        public bool HasPersonalPromo => false;

        public bool UseWebCart => UseWebCartOrDefault();

        public string GetWhatIsNewUrl() => GetWhatIsNewUrlOrDefault();

        /// <summary>
        /// The PdfExtra default is handed to the base-class helper, which returns it in place of a
        /// remote configuration when none is available.
        /// </summary>
        public GoPremiumConfiguration GetGoPremiumConfig() => GetGoPremiumConfigurationOrDefault(GoPremiumConfiguration.DefaultPdfExtra);

        public TrialConfiguration GetTrialConfig() => GetTrialConfigurationOrDefault(TrialConfiguration.DefaultPdfExtra);

        public StartupLoginConfiguration GetStartupLoginConfig() => GetStartupLoginConfigOrDefault();

        public GoogleAnalyticsConfiguration GetAnalyticsConfig()
        {
            // Store installs get the UWP analytics defaults, all others get the WPF defaults,
            // which depend on the production environment.
            if (QuareFen.Windows.DeploymentTypeDetector.DeploymentType.IsMicrosoftStore())
            {
                // The default is passed as a lambda, so the factory object is created only if the
                // helper actually invokes it.
                return GetAnalyticsConfigOrDefault(() => new GA4DefaultConfigFactory().GetUwpPdfExtraDefaultAnalyticsConfig());
            }

            // The production flag selects between the WPF defaults for production and the defaults
            // for other environments.
            return GetAnalyticsConfigOrDefault(() => new GA4DefaultConfigFactory().GetWpfPdfExtraDefaultAnalyticsConfig(AppConfiguration.IsProductionEnvironment));
        }

        public InAppCartLinksConfig GetInAppCartLinksConfig() => GetCartLinksConfigOrDefault();

        public string GetPdfExtraPlansWhenDownloadOneOffUrl()
        {
            // Lower-cased so it fits the path segment of the URL.
            string languageCode = FourLetterLanguageProvider.Instance.Code.ToLower();
            // If the key is present, its value replaces the built-in URL entirely; the lower-cased
            // language code is put in at the {0} position.
            if (MsTagManager.TryGetString("pdfExtraPlansWhenDownloadOneOffUrl", out string url))
            {
                // The remote value is a format string and is expected to contain {0} for the
                // language code; a malformed one makes string.Format throw.
                return string.Format(url, languageCode);
            }

            // The fallback URL builds the same lower-cased language code into its path and adds a
            // fixed referrer query.
            return $"https://www.pdfproduct.example/{languageCode}/pricing?referrer=downloadoneoff";
        }

        public string GetContactSupportUrl()
        {
            // A remote value is returned exactly as stored, with no language code inserted and no
            // encoding applied.
            if (MsTagManager.TryGetString("contactSupportUrl", out string customUrl))
            {
                return customUrl;
            }

            // The query holds a percent-encoded redirect target, so it must stay encoded.
            return "https://accounts.vendor.example" + $"?redirect=https%3A%2F%2Fsupport.vendor.example%2Fhc%2Frequests%2Fnew%3Fplatform%3Dwindows%26product%3Dpdfeditor";
        }

        public uint GetMsConnectPromotionsVersion() => GetMsConnectPromotionsVersionOrDefault();

        public string GetAccountDashboardUrl() => GetAccountDashboardUrlOrDefault();

        public string GetMobiDriveDownloadUrl() => GetMobiDriveDownloadUrlOrDefault();

        /// <summary>
        /// Always the built-in default, remote configuration is never read.
        /// </summary>
        public RateUsConfiguration GetRateUsConfig() => RateUsConfiguration.Default;

        /// <summary>
        /// Missing remote values come through as 0 for the thresholds and false for IsEnabled, so
        /// the promo stays off unless enabled remotely.
        /// </summary>
        public LongTermFreeUserPromoConfiguration GetLongTermFreeUserPromoConfig()
        {
            // The Try results are discarded, so a key that is missing and a key that is set to
            // false or 0 produce the same configuration.
            MsTagManager.TryGetBool("LongTermFreeUserPromoIsEnabled", out bool isEnabled);
            // GetState checks the thresholds from Oldest down to Old. With Old 90, Older 180 and
            // Oldest 365, an install 200 days old gets the older design and one 60 days old gets
            // no promo.
            MsTagManager.TryGetInt("LongTermFreeUserPromoDaysSinceInstallThresholdOld", out int daysSinceInstallThresholdOld);
            MsTagManager.TryGetInt("LongTermFreeUserPromoDaysSinceInstallThresholdOlder", out int daysSinceInstallThresholdOlder);
            MsTagManager.TryGetInt("LongTermFreeUserPromoDaysSinceInstallThresholdOldest", out int daysSinceInstallThresholdOldest);
            // The caps stay null when absent, so a remote 0 is kept and, for example, a
            // MaxDaysShown of 0 blocks the promo.
            int? maxViewsPerDay = null, maxDaysShownPerMonth = null, maxDaysShown = null;
            // Only a key that is present fills a cap, so the configuration can tell "no cap" apart
            // from a cap of 0.
            if (MsTagManager.TryGetInt("LongTermFreeUserPromoMaxViewsPerDay", out int _maxViewsPerDay))
            {
                maxViewsPerDay = _maxViewsPerDay;
            }

            if (MsTagManager.TryGetInt("LongTermFreeUserPromoMaxDaysShownPerMonth", out int _maxDaysShownPerMonth))
            {
                maxDaysShownPerMonth = _maxDaysShownPerMonth;
            }

            if (MsTagManager.TryGetInt("LongTermFreeUserPromoMaxDaysShown", out int _maxDaysShown))
            {
                maxDaysShown = _maxDaysShown;
            }

            // The arguments are passed by position and the thresholds and caps are all integers,
            // so putting two of them in the wrong order would still compile and would silently mix
            // up the limits.
            return new LongTermFreeUserPromoConfiguration(isEnabled,
                                                          daysSinceInstallThresholdOld,
                                                          daysSinceInstallThresholdOlder,
                                                          daysSinceInstallThresholdOldest,
                                                          maxViewsPerDay,
                                                          maxDaysShownPerMonth,
                                                          maxDaysShown);
        }

        public LongTermFreeUserPromoNotificationConfiguration GetLongTermFreeUserPromoNotificationConfig()
        {
            // Without this key the notification stays disabled, whatever the delay and frequency
            // values are.
            MsTagManager.TryGetBool("LongTermFreeUserPromoNotificationIsEnabled", out bool isEnabled);
            // A missing delay or frequency comes through as 0 days, so these values matter only
            // after the notification is enabled remotely.
            MsTagManager.TryGetInt("LongTermFreeUserPromoNotificationDelayDays", out int notificationDelayDays);
            MsTagManager.TryGetInt("LongTermFreeUserPromoNotificationFrequencyDays", out int notificationFrequencyDays);
            return new LongTermFreeUserPromoNotificationConfiguration(isEnabled,
                                                                      notificationDelayDays,
                                                                      notificationFrequencyDays);
        }

        public AbandonedPurchaseConfiguration GetAbandonedPurchaseConfig()
        {
            // Used only when the key is present; otherwise the default configuration applies.
            if (MsTagManager.TryGetBool("purchaseNotificationEnabled", out bool purchaseNotificationEnabled))
            {
                // A remote false still produces this configuration instead of Default, so the
                // remote value can switch purchase notifications off.
                return new AbandonedPurchaseConfiguration(purchaseNotificationEnabled: purchaseNotificationEnabled);
            }

            // Reached only when the key is absent.
            return AbandonedPurchaseConfiguration.Default;
        }

        public WebCartLinksConfig GetWebCartLinksConfig() => GetWebCartLinksConfigOrDefault();
    }
}
