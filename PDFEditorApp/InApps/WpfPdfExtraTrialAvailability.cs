/*
 * Narrows the base trial check to products whose trial is not switched off in the tag-manager
 * configuration. The overridden hook removes the configured in-apps from the requested ones. It
 * sends a warning to telemetry when one watched id is still present, then passes the rest to the
 * base class's own check. All other work, including the cache, dispatcher and promo services, is
 * left to the base.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;
using QuareFen.Telemetry;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.PersonalPromo;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Controls.Dialogs.Trial.TrialConfigProvider;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.WebServices;
using PDFEditorApp.TagManager.Configurations;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PDFEditorApp.InApps
{
    /// <summary>
    /// Removes the products configured as trial-disabled before the base class checks trial
    /// availability.
    /// </summary>
    internal class WpfPdfExtraTrialAvailability : WpfTrialAvailability
    {
        /// <summary>
        /// This provider is queried on every trial check, not once at construction.
        /// </summary>
        private readonly IInAppsWithDisabledTrialConfigProvider inAppsWithDisabledTrialConfigProvider;

        public WpfPdfExtraTrialAvailability(ITrialConfigurationProvider trialConfig, IMSConnectService msConnectService,
            ICheckoutService checkoutService, 
            IApplicationMode applicationMode, ITrialAvailabilityCache trialAvailabilityCache, IDispatcher dispatcher,
            ILogger logger, IInApps inAppsProvider, IPersonalPromoAdmission personalPromoAdmission, IPersonalPromoMonitoring personalPromoMonitoring,
            IInAppsWithDisabledTrialConfigProvider inAppsWithDisabledTrialConfigProvider, IDeviceIdService deviceIdService)
            : base(trialConfig, msConnectService, checkoutService, applicationMode, trialAvailabilityCache, dispatcher,
                  logger, inAppsProvider, personalPromoAdmission, personalPromoMonitoring, deviceIdService)
        {
            this.inAppsWithDisabledTrialConfigProvider = inAppsWithDisabledTrialConfigProvider;
        }

        protected override Task<List<string>> GetInAppsWithTrial(IEnumerable<string> inApps)
        {
            var inAppsWithDisabledTrials = inAppsWithDisabledTrialConfigProvider.GetInAppsWithDisabledTrial();
            // `Except` is a set difference. It also drops duplicates from the input and keeps
            // first-seen order: [a, b, a, c] minus [b] gives [a, c]. It is lazy, so the sequence
            // is enumerated again by `Contains`, by the telemetry `string.Join` and by the base
            // call.
            var inAppsWithEnabledTrials = inApps.Except(inAppsWithDisabledTrials);

            // Sends a warning if this particular product still has a trial after filtering, which
            // is a sign that the disabled-trial config lacks it.
            if (inAppsWithEnabledTrials.Contains("com.quarefen.pdfextra.windows.personal-noconvert.49.99.14trial.yearly"))
            {
                MsTelemetry.Instance.SendMessage($"Trial is available for inApp with disabled trial. InAppsWithDisabledTrial: '{string.Join("|", inAppsWithDisabledTrials)}'. InAppsWithTrial: '{string.Join("|", inAppsWithEnabledTrials)}'.", SeverityLevel.Warning, false);
            }

            // The base gets the filtered sequence. If every in-app was disabled, it receives an
            // empty one.
            return base.GetInAppsWithTrial(inAppsWithEnabledTrials);
        }
    }
}
