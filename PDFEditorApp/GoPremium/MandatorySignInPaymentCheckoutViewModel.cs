/*
 * A checkout view model that keeps the base checkout flow and changes only what happens after a
 * successful payment. It closes the step flow, records that a mandatory sign-in started after the
 * purchase, and opens a success dialog that asks the user to sign in.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.Payment;
using MSAppNS.Controls.Dialogs.Payment.Checkout;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using PDFEditorApp.Dialogs;
using System;

namespace PDFEditorApp.GoPremium
{
    public class MandatorySignInPaymentCheckoutViewModel : PaymentCheckoutViewModel
    {
        /// <summary>
        /// The same instance also goes to the base constructor; this typed copy gives access to the
        /// mandatory sign-in dialog.
        /// </summary>
        private readonly PdfEditorDialogService dialogService;

        public MandatorySignInPaymentCheckoutViewModel(IStepTransition stepTransition, string defaultNavigateBackStep,
            IGA4Analytics ga4Analytics, CartParams cartParams, GA4UserFlowData userFlowData,
            Uri loadingAnimation, PdfEditorDialogService dialogService, ICheckoutService checkoutService,
            ICartLinksConfigProvider cartLinksConfigProvider, IMSConnectService msConnectService, IWebUrlBuilder webUrlBuilder,
            string abTestGroup, ILogger logger, IDeviceIdService deviceIdService) : base(stepTransition, defaultNavigateBackStep,
            ga4Analytics, cartParams, userFlowData, loadingAnimation, checkoutService, cartLinksConfigProvider, msConnectService,
            webUrlBuilder, dialogService, abTestGroup, logger, deviceIdService)
        {
            this.dialogService = dialogService;
        }

        protected override void ShowSuccess(PaymentTransitionArguments paymentTransitionArguments)
        {
            // The transition arguments are ignored; the step flow is ended first, then the event
            // is tracked and the dialog opened, both tagged as after-purchase.
            stepTransition.Finish();
            ga4Analytics.TrackMandatoryLoginStarted(MandatoryLoginSourceValue.AfterPurchase);
            dialogService.ShowSuccessWithMandatoryLogInDialog(MandatoryLoginSourceValue.AfterPurchase);
        }
    }
}
