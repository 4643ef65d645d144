/*
 * Maps the WPF in-app configuration to store product IDs keyed by plan name for the purchase
 * dialogs, and chooses which plan set the plain InApps list returns. The config is read again on
 * every call. The provider's Changed event is forwarded as this object's Changed, so listeners can
 * query again after a config update.
 */
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Providers.InApps;
using PDFEditorApp.TagManager.Configurations;
using System;
using System.Collections.Generic;

namespace PDFEditorApp.InApps
{
    public class WpfPdfExtraInAppsProvider : IWpfPdfExtraMultiInAppsProvider, IChangeable, IInApps, IFeaturedInApp
    {
        private readonly IInAppsConfigProvider inAppsConfigProvider;

        public event EventHandler Changed;

        public WpfPdfExtraInAppsProvider(IInAppsConfigProvider inAppsConfigProvider)
        {
            this.inAppsConfigProvider = inAppsConfigProvider;

            inAppsConfigProvider.Changed += (_, _) => Changed?.Invoke(this, EventArgs.Empty);
        }

        private InAppsConfiguration GetInAppsConfig()
        {
            return inAppsConfigProvider.GetInAppsConfig();
        }

        public string GetDiscountCode()
        {
            return GetInAppsConfig().DiscountCode;
        }

        public IDictionary<string, string> GetMultiplePlansInApps()
        {
            var config = GetInAppsConfig();

            var inApps = new Dictionary<string, string>
            {
                { "oneoff", config.InAppOneOff },
                { "yearly", config.InAppPremium },
                { "ultimatePersonal", config.InAppUltimate },
            };

            // The monthly and alternative ultimate IDs are added only when the config enables
            // them, giving three or five entries.
            if (config.EnableAlternativeInApps)
            {
                inApps.Add("monthly", config.InAppPremiumAlternative);
                inApps.Add("ultimatePersonalAlternative", config.InAppUltimateAlternative);
            }

            return inApps;
        }

        public IDictionary<string, string> GetFaceliftedMultiplePlansInApps()
        {
            var config = GetInAppsConfig();
            // Starts from a fresh multiple-plans map and adds the team plan, giving four or six
            // entries; the new key cannot already be present.
            var inApps = GetMultiplePlansInApps();

            inApps.Add("teamYearly", config.InAppTeams);

            return inApps;
        }

        public IDictionary<string, string> GetPricelist2026InApps()
        {
            var config = GetInAppsConfig();

            // Unlike the multiple-plans map, this set has no yearly or monthly entry: three
            // entries, or four with the alternative ultimate plan.
            var inApps = new Dictionary<string, string>
            {
                { "oneoff", config.InAppOneOff },
                { "ultimatePersonal", config.InAppUltimate },
                { "teamYearly", config.InAppTeams },
            };

            if (config.EnableAlternativeInApps)
            {
                inApps.Add("ultimatePersonalAlternative", config.InAppUltimateAlternative);
            }

            return inApps;
        }

        public IEnumerable<string> InApps()
        {
            var config = GetInAppsConfig();

            // The 2026 pricelist takes priority over the facelift flag, and callers receive only
            // the IDs without their plan keys.
            if (config.UsePricelist2026)
            {
                return GetPricelist2026InApps().Values;
            }

            return config.UseFaceliftedMultiplePlansDialog
                ? GetFaceliftedMultiplePlansInApps().Values
                : GetMultiplePlansInApps().Values;
        }

        public string GetFeaturedInApp()
        {
            // Returns the yearly premium ID whichever plan set is active.
            return GetInAppsConfig().InAppPremium;
        }

        public string InAppForSubscriptionUpgrade => GetInAppsConfig().InAppUltimateForSubscriptionUpgrade;
    }
}
