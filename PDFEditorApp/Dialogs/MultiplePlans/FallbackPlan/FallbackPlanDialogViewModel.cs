/*
 * Shows one fallback plan passed in with its parameters and starts its purchase. OnDialogOpened
 * records when the promo was shown and stores the plan, in-app string and user-flow data from
 * FallbackDialogParameters, and UpgradeCommand later hands these to the upgrader.
 */
using QuareFen.Core.Contracts.Interfaces;

using OfficeSuite.Settings;

using Prism.Commands;

using System.Collections.Generic;
using System.Windows.Input;

using MSAppNS.DialogServices.Parameters;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Settings;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;

using PDFEditorApp.Dialogs.MultiplePlans.Features;

using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs.MultiplePlans.FallbackPlan
{
    internal class FallbackPlanDialogViewModel : DialogAware
    {
        private const string ScreenName = "Fallback";

        private readonly ISharedSettingsRepository settingsRepository;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly IPdfExtraUpgrader upgrader;

        private string fallbackInApp;
        /// <summary>
        /// Analytics flow data from the parameters; the "Fallback" screen name is added to it on
        /// open.
        /// </summary>
        private GA4UserFlowData userFlowData;

        public FallbackPlanDialogViewModel(
            ISharedSettingsRepository settingsRepository,
            IDateTimeProvider dateTimeProvider,
            IPdfExtraUpgrader upgrader)
        {
            this.settingsRepository = settingsRepository;
            this.dateTimeProvider = dateTimeProvider;
            this.upgrader = upgrader;

            UpgradeCommand = new DelegateCommand(Upgrade);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            if (parameters is FallbackDialogParameters fallbackParameters)
            {
                // The current UTC time is saved as FallbackLastDisplayedUtc in the shared settings
                // whenever the dialog opens with these parameters.
                settingsRepository.Write((IFallbackPromoSettings settings) => settings.FallbackLastDisplayedUtc = dateTimeProvider.UtcNow);

                PlanInfo = fallbackParameters.FallbackPlan;
                fallbackInApp = fallbackParameters.FallbackInApp;
                userFlowData = fallbackParameters.UserFlowData;
                userFlowData.TryAddScreenName(ScreenName);

                // For example, DevicesMobile 2 gives true and 0 gives false.
                SupportMobileDevices = PlanInfo.AdditionalInfo.DevicesMobile > 0;
            }
        }

        public Plan PlanInfo { get; private set; }

        public bool SupportMobileDevices { get; private set; }

        /// <summary>
        /// A new three-item list is built on every read.
        /// </summary>
        public IEnumerable<PdfExtraFeatureViewModel> UltimateFeatures =>
            [
                new(nameof(Pdf.Localization.Resources.PdfStrings.AllGalleTraUltimateFeatures)),
                new(nameof(Pdf.Localization.Resources.PdfStrings.MultiplatformLicense)),
                new("100GBCloudStorage")
            ];

        public ICommand UpgradeCommand { get; }

        private void Upgrade()
        {
            // The dialog is closed with a null result before the upgrade starts; a plan with a
            // nonzero TrialPeriod is passed as trial-enabled.
            RaiseRequestClose(null);
            upgrader.Upgrade("FallbackDialog", fallbackInApp, PlanInfo.TrialPeriod != 0, null, userFlowData, new CartRedirectParams());
        }
    }
}
