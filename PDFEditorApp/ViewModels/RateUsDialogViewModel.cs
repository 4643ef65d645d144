/*
 * Drives a rate-us dialog that picks feedback URLs by deployment and sales channel, records
 * analytics, and stores when the dialog may appear again. The URLs are resolved asynchronously
 * from the constructor without being awaited. Opening the dialog marks the engagement dialog as
 * shown and logs the popup. A yes click opens the positive URL. A no click opens either the
 * negative URL or a record-feedback dialog. Both clicks set rateClicked, save a do-not-show delay
 * and close. Closing without a click logs a dismissal, optionally stores the current version as
 * the one not to show again, and applies the close delay.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.Windows;
using MSAppNS.AppMode;
using MSAppNS.DialogServices;
using MSAppNS.Feedback;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using PDFCommon.PDFExtraApps;
using PDFCommon.Settings;
using PDFEditorApp.TagManager.Configurations;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.Dialogs.Results;
using Prism.Commands;
using QuareFen;
using MSAppNS.Utils.Threading;

namespace PDFEditorApp.ViewModels
{
    class RateUsDialogViewModel : DialogAware
    {
        private readonly RateUsConfiguration rateUsConfiguration;
        private readonly IDeploymentContext deploymentContext;
        private readonly MSConnectService msConnect;
        private readonly IGA4Analytics ga4Analytics;
        private readonly IApplicationSettingsRepository applicationSettingsRepository;
        private readonly IApplicationMode applicationMode;
        private readonly IEngagementDialogsSessionState engagementDialogsSessionState;
        private readonly IRecordFeedbackDialogService recordFeedbackDialogService;
        private readonly IRecordFeedbackSession recordFeedbackSession;

        /// <summary>
        /// Created in OnDialogOpened and passed to every analytics call, so the click and close
        /// handlers expect the dialog to have been opened first.
        /// </summary>
        PopupShownUserFlowData userFlowData;

        /// <summary>
        /// Filled by InitializeUrls, which can finish after the dialog is shown; until then both
        /// stay null.
        /// </summary>
        private string? rateUsPositiveUrl;
        private string? rateUsNegativeUrl;
        private bool rateClicked;

        public RateUsDialogViewModel(IRateUsConfigProvider rateUsConfigProvider,
            IDeploymentContext deploymentContext,
            MSConnectService msConnect,
            ILogger logger,
            IGA4Analytics ga4Analytics,
            IApplicationSettingsRepository applicationSettingsRepository,
            IApplicationMode applicationMode,
            IEngagementDialogsSessionState engagementDialogsSessionState,
            IRecordFeedbackDialogService recordFeedbackDialogService,
            IRecordFeedbackSession recordFeedbackSession)
        {
            this.deploymentContext = deploymentContext;
            this.msConnect = msConnect;
            this.ga4Analytics = ga4Analytics;
            this.applicationSettingsRepository = applicationSettingsRepository;
            this.applicationMode = applicationMode;
            this.engagementDialogsSessionState = engagementDialogsSessionState;
            this.recordFeedbackDialogService = recordFeedbackDialogService;
            this.recordFeedbackSession = recordFeedbackSession;
            this.rateUsConfiguration = rateUsConfigProvider.GetRateUsConfiguration();

            RateUsPositiveCommand = new DelegateCommand(RateUsPositive);
            RateUsNegativeCommand = new DelegateCommand(RateUsNegative);

            // Not awaited; exceptions from URL resolution go to the logger through Forget.
            InitializeUrls().Forget(logger);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            engagementDialogsSessionState.WasEngagementDialogShown = true;

            var triggerSource = ((RateUsParameters)parameters).TriggeredBy;

            userFlowData = new PopupShownUserFlowData(triggerSource, "HappyFlowsEngagementDialog", applicationMode);
            ga4Analytics.TrackPopupShown(userFlowData);
        }

        private async Task InitializeUrls()
        {
            // Three cases: a store deployment builds a store review URI from the last segment of
            // the app's link, a channel matching the given name case-insensitively uses the
            // channel's rating URL, and all others use the configured WPF URLs.
            if (deploymentContext.DeploymentType.IsMicrosoftStore())
            {
                rateUsPositiveUrl = $"ms-windows-store://review/?ProductId={Windows.ApplicationModel.Store.CurrentApp.LinkUri.Segments.Last()}";
                rateUsNegativeUrl = rateUsConfiguration.RateUsNegativeUrlUwp;
            }
            else if (string.Equals(msConnect.ChannelProduct.Channel, "amazon", StringComparison.InvariantCultureIgnoreCase))
            {
                rateUsPositiveUrl = msConnect.ChannelProduct.RateProductUrl;
                rateUsNegativeUrl = rateUsConfiguration.RateUsNegativeUrlAmazon;
            }
            else
            {
                rateUsPositiveUrl = rateUsConfiguration.RateUsPositiveAnonymousUrlWpf;
                rateUsNegativeUrl = rateUsConfiguration.RateUsNegativeUrlWpf;
                // The anonymous URL is assigned first so it stays in place when the user is not
                // logged in; the awaited invitation link replaces it for a logged-in user.
                if (msConnect.User.IsLogged)
                {
                    rateUsPositiveUrl = await msConnect.GetTrustpilotReviewInvitationLink();
                }
            }
        }

        public ICommand RateUsPositiveCommand { get; }

        private void RateUsPositive()
        {
            ga4Analytics.TrackPopupClicked(userFlowData, "Yes", "");
            RateUs(rateUsPositiveUrl, rateUsConfiguration.DoNotShowAfterPositiveRateDays);
        }   

        public ICommand RateUsNegativeCommand { get; }

        private void RateUsNegative()
        {
            ga4Analytics.TrackPopupClicked(userFlowData, "No", "");
            // A null session counts as unavailable. When a session is available, no browser opens:
            // the delay is saved and this dialog closes before the record-feedback dialog is shown
            // with the negative URL.
            if (recordFeedbackSession?.IsAvailable ?? false)
            {
                // Set before closing so OnDialogClosed skips the dismissal path and does not
                // overwrite the negative delay with the close delay.
                rateClicked = true;
                SaveSettings(rateUsConfiguration.DoNotShowAfterNegativeRateDays);

                RaiseRequestClose(null);

                recordFeedbackDialogService.ShowRecordFeedbackDialog("thumbs-down", rateUsNegativeUrl);
            }
            else
            {
                RateUs(rateUsNegativeUrl, rateUsConfiguration.DoNotShowAfterNegativeRateDays);
            }
        }

        /// <summary>
        /// The order matters: rateClicked must be true before RaiseRequestClose, because closing
        /// runs OnDialogClosed, which would otherwise log a dismissal and save the close delay
        /// instead.
        /// </summary>
        private void RateUs(string? url, int doNotShowDays)
        {
            UriUtils.OpenSafe(url);

            rateClicked = true;
            SaveSettings(doNotShowDays);

            RaiseRequestClose(null);
        }

        public bool DoNotShowAgain { get; set; }

        public override void OnDialogClosed()
        {
            // Reached only when the dialog was closed without a yes or no click.
            if (!rateClicked)
            {
                var popupDismissAction = string.Empty;
                if (DoNotShowAgain)
                {
                    applicationSettingsRepository.Write((IPdfExtraRateUsSettings settings) =>
                    {
                        // Stores the running application version as the one for which the dialog
                        // stays hidden.
                        settings.DoNotShowVersion = ApplicationVersion.GetApplicationVersion();
                    });

                    popupDismissAction = "DoNotShowAgain";
                }                
                ga4Analytics.TrackPopupClicked(userFlowData, "Dismiss", popupDismissAction);
                SaveSettings(rateUsConfiguration.DoNotShowAfterCloseDays);
            }
        }

        private void SaveSettings(int doNotShowDays)
        {
            applicationSettingsRepository.Write((IPdfExtraRateUsSettings settings) =>
            {
                // With doNotShowDays of 30, the dialog stays hidden until 30 days after the
                // current UTC time. The three counters are reset to zero so the conditions that
                // trigger the dialog start counting again.
                settings.DoNotShowBeforeDate = DateTime.UtcNow.AddDays(doNotShowDays);
                settings.OpenedDocuments = 0;
                settings.SavedDocuments = 0;
                settings.ConvertedDocuments = 0;
            });
        }
    }
}
