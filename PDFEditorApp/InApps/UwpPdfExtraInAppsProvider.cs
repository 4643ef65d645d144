/*
 * Reads the UWP in-app configuration on each call and returns its premium, ultimate and one-off
 * product IDs, with the ultimate one as the featured product.
 */
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Providers.InApps;
using PDFEditorApp.TagManager.Configurations;
using System;
using System.Collections.Generic;

namespace PDFEditorApp.InApps
{
    public class UwpPdfExtraInAppsProvider : IInApps, IChangeable, IFeaturedInApp
    {
        private readonly IUwpInAppsConfigProvider inAppsConfigProvider;

        public event EventHandler Changed;

        public UwpPdfExtraInAppsProvider(IUwpInAppsConfigProvider inAppsConfigProvider)
        {
            this.inAppsConfigProvider = inAppsConfigProvider;
        }

        public IEnumerable<string> InApps()
        {
            var config = inAppsConfigProvider.GetUwpInAppsConfig();

            // The order is fixed as premium, ultimate, one-off, and config values are returned
            // without any filtering.
            return new string[]
            {
                config.PremiumInApp,
                config.UltimateInApp,
                config.OneOffInApp,
            };
        }

        public string GetFeaturedInApp()
        {
            return inAppsConfigProvider.GetUwpInAppsConfig().UltimateInApp;
        }
    }
}
