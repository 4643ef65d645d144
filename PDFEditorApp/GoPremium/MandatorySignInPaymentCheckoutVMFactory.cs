/*
 * Builds the mandatory sign-in variant of the payment checkout view model. The constructor
 * captures eight long-lived services in read-only fields, and nothing changes them afterwards.
 * Create overrides the base factory method, so callers working through PaymentCheckoutVMFactory
 * receive a MandatorySignInPaymentCheckoutViewModel. Each view model gets the same shared service
 * instances, combined with the step transition, back step, cart parameters, user flow data, A/B
 * test group and loading animation of that checkout.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using PDFEditorApp.Dialogs;
using System;

namespace PDFEditorApp.GoPremium
{
    /// <summary>
    /// Holds the long-lived services so callers provide only the per-checkout values. Create
    /// returns a new view model on every call.
    /// </summary>
    public class MandatorySignInPaymentCheckoutVMFactory : MSAppNS.Controls.Dialogs.Payment.PaymentCheckoutVMFactory
    {
        private readonly IGA4Analytics ga4Analytics;
        private readonly ICartLinksConfigProvider cartLinksConfigProvider;
        private readonly ICheckoutService checkoutService;
        private readonly IMSConnectService msConnectService;
        private readonly IWebUrlBuilder webUrlBuilder;
        /// <summary>
        /// Typed as the concrete PdfEditorDialogService rather than an interface, and handed
        /// unchanged to every view model this factory creates.
        /// </summary>
        private readonly PdfEditorDialogService dialogService;
        private readonly ILogger logger;
        private readonly IDeviceIdService deviceIdService;


        /// <summary>
        /// No null checks are done here, so a null service is stored as is and passed on to each
        /// created view model.
        /// </summary>
        public MandatorySignInPaymentCheckoutVMFactory(IGA4Analytics ga4Analytics, ICartLinksConfigProvider cartLinksConfigProvider, ICheckoutService checkoutService,
            IMSConnectService msConnectService, IWebUrlBuilder webUrlBuilder, PdfEditorDialogService dialogService, ILogger logger, 
            IDeviceIdService deviceIdService)
        {
            this.ga4Analytics = ga4Analytics;
            this.cartLinksConfigProvider = cartLinksConfigProvider;
            this.checkoutService = checkoutService;
            this.msConnectService = msConnectService;
            this.webUrlBuilder = webUrlBuilder;
            this.dialogService = dialogService;
            this.logger = logger;
            this.deviceIdService = deviceIdService;
        }

        /// <summary>
        /// The per-checkout values are passed to the view model in the order its constructor
        /// expects. Keep this in step whenever the constructor signature changes.
        /// </summary>
        public override MandatorySignInPaymentCheckoutViewModel Create(IStepTransition stepTransition, string defaultNavigateBackStep,
            CartParams cartParams, GA4UserFlowData userFlowData, string abTestGroup, Uri loadingAnimation)
        {
            // Services and per-checkout values are interleaved, and loadingAnimation moves from
            // last to sixth place. defaultNavigateBackStep and abTestGroup are both strings, so
            // swapping them would still compile and fail quietly.
            return new MandatorySignInPaymentCheckoutViewModel(stepTransition, defaultNavigateBackStep, ga4Analytics, cartParams,
                userFlowData, loadingAnimation, dialogService, checkoutService, cartLinksConfigProvider, msConnectService,
                webUrlBuilder, abTestGroup, logger, deviceIdService);
        }
    }
}
