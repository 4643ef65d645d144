/*
 * Extends the web checkout view model and overrides only the success navigation. The constructor
 * forwards almost every dependency to WebCheckoutViewModel and keeps two for its own use: the
 * dialog service and the analytics instance. When a purchase succeeds, the override closes the
 * step flow, records the start of mandatory login, and opens the login dialog instead of the base
 * success step.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;
using MSAppNS.Windows;
using MSAppNS.AppMode;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.FallbackPromo;
using MSAppNS.Controls.Dialogs.Payment;
using MSAppNS.Controls.Dialogs.Payment.WebCheckout;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Help;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using OfficeSuite.Settings;
using OfficeSuite.TagManager.AppLinks;
using PDFEditorApp.Dialogs;
using System;

namespace PDFEditorApp.GoPremium
{
    /// <summary>
    /// Web checkout variant that requires sign-in after purchase. It replaces the success
    /// navigation with the mandatory login dialog.
    /// </summary>
    public class MandatorySignInWebCheckoutViewModel : WebCheckoutViewModel
    {
        private readonly PdfEditorDialogService dialogService;
        /// <summary>
        /// The base class also receives this instance, but the override uses this private copy so
        /// it does not depend on how the base stores it.
        /// </summary>
        private readonly IGA4Analytics ga4Analytics;

        /// <summary>
        /// dialogService is the only parameter not forwarded to base. ga4Analytics is twelfth here
        /// but fourteenth in the base call, so keep the two lists aligned by name, not by position.
        /// </summary>
        public MandatorySignInWebCheckoutViewModel(IStepTransition stepTransition, string defaultNavigateBackStep, WebCartLinksConfig cartLinks,
            CartParams cartParams, IMSConnectService msConnectService, IWebUrlBuilder webUrlBuilder, string abTestGroup, IApplicationMode applicationMode,
            HelpCenter helpCenter, Action abandonCartAction, PdfEditorDialogService dialogService, IGA4Analytics ga4Analytics,
            ISharedSettingsRepository sharedSettingsRepository, IWebCartWaitingConfig webCartWaitingConfig, GA4UserFlowData userFlowData, ILogger logger,
            ICheckoutService checkoutService, IWindowFlashingService windowFlashingService, IDeviceIdService deviceIdService,
            IFallbackPromoAvailability fallbackPromoAvailability, IUriOpener uriOpener, ITrialAvailability trialAvailability) : base(stepTransition, defaultNavigateBackStep,
            cartLinks, cartParams, msConnectService, webUrlBuilder, abTestGroup, applicationMode, helpCenter, abandonCartAction, sharedSettingsRepository, webCartWaitingConfig,
            userFlowData, ga4Analytics, logger, checkoutService, windowFlashingService, deviceIdService, fallbackPromoAvailability, uriOpener, trialAvailability)
        {
            // Kept only for the login dialog opened in NavigateToSuccessStep.
            this.dialogService = dialogService;
            this.ga4Analytics = ga4Analytics;
        }

        /// <summary>
        /// The same order as the payment variant: close the step flow, record analytics, then open
        /// the login dialog with the after-purchase source.
        /// </summary>
        protected override void NavigateToSuccessStep(PaymentTransitionArguments paymentTransitionArguments)
        {
            // stepTransition is inherited from the base view model, and this is the override's
            // only use of the checkout's step flow.
            stepTransition.Finish();
            // The same AfterPurchase source goes to both analytics and the dialog, so the tracked
            // source matches the dialog that is shown.
            ga4Analytics.TrackMandatoryLoginStarted(MandatoryLoginSourceValue.AfterPurchase);
            dialogService.ShowSuccessWithMandatoryLogInDialog(MandatoryLoginSourceValue.AfterPurchase);
        }
    }
}
