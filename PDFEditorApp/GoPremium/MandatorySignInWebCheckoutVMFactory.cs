/*
 * Creates the web checkout view model used when the purchase flow requires the user to sign in.
 * The constructor stores its services once, and each Create call combines them with that
 * checkout's own step transition, cart parameters, analytics flow data, test group and abandon
 * action. The web cart links config is fetched inside Create, so every new view model gets the
 * config as it stands at that moment. StripeMandatorySignInPaymentDialogViewModel receives this
 * factory and passes it to its base as the web checkout factory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;
using MSAppNS.Windows;
using MSAppNS.AppMode;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.FallbackPromo;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Help;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using OfficeSuite.Settings;
using PDFEditorApp.Dialogs;

namespace PDFEditorApp.GoPremium
{
    /// <summary>
    /// Marked so code coverage tools skip this class, which only wires services together.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MandatorySignInWebCheckoutVMFactory : MSAppNS.Controls.Dialogs.Payment.WebCheckout.Factories.WebCheckoutViewModelFactory
    {
        /// <summary>
        /// These fields are set once in the constructor and never reassigned, so every view model
        /// built by Create shares the same service instances.
        /// </summary>
        private readonly IGA4Analytics ga4Analytics;
        private readonly ISharedSettingsRepository sharedSettingsRepository;
        private readonly IWebCartWaitingConfig webCartWaitingConfig;
        private readonly ICheckoutService checkoutService;
        private readonly ICartLinksConfigProvider cartLinksConfigProvider;
        private readonly IMSConnectService msConnectService;
        private readonly IWebUrlBuilder webUrlBuilder;
        private readonly IApplicationMode applicationMode;
        private readonly HelpCenter helpCenter;
        private readonly PdfEditorDialogService dialogService;
        private readonly ILogger logger;
        private readonly IDeviceIdService deviceIdService;
        private readonly IFallbackPromoAvailability fallbackPromoAvailability;
        private readonly IUriOpener uriOpener;
        private readonly IWindowFlashingService windowFlashingService;
        private readonly ITrialAvailability trialAvailability;

        /// <summary>
        /// Takes its services from the caller and stores them; the base factory is constructed
        /// through its parameterless constructor.
        /// </summary>
        public MandatorySignInWebCheckoutVMFactory(
            ICartLinksConfigProvider cartLinksConfigProvider,
            IMSConnectService msConnectService,
            IWebUrlBuilder webUrlBuilder,
            IApplicationMode applicationMode,
            HelpCenter helpCenter,
            PdfEditorDialogService dialogService,
            IGA4Analytics ga4Analytics,
            ISharedSettingsRepository sharedSettingsRepository,
            IWebCartWaitingConfig webCartWaitingConfig,
            IWindowFlashingService windowFlashingService,
            ICheckoutService checkoutService,
            ILogger logger,
            IWindowActivatingService windowActivatingService,
            IDeviceIdService deviceIdService,
            IFallbackPromoAvailability fallbackPromoAvailability,
            IUriOpener uriOpener,
            ITrialAvailability trialAvailability
            )
        {
            this.cartLinksConfigProvider = cartLinksConfigProvider;
            this.msConnectService = msConnectService;
            this.webUrlBuilder = webUrlBuilder;
            this.applicationMode = applicationMode;
            this.helpCenter = helpCenter;
            this.dialogService = dialogService;
            this.ga4Analytics = ga4Analytics;
            this.sharedSettingsRepository = sharedSettingsRepository;
            this.webCartWaitingConfig = webCartWaitingConfig;
            this.checkoutService = checkoutService;
            this.logger = logger;
            this.deviceIdService = deviceIdService;
            this.fallbackPromoAvailability = fallbackPromoAvailability;
            this.uriOpener = uriOpener;
            this.windowFlashingService = windowFlashingService;
            this.trialAvailability = trialAvailability;
        }

        /// <summary>
        /// Builds a new view model on each call, with nothing cached from earlier calls;
        /// per-checkout values come in as parameters, while the services come from the fields.
        /// </summary>
        public override MandatorySignInWebCheckoutViewModel Create(
            IStepTransition stepTransition,
            string defaultNavigateBackStep,
            CartParams cartParams,
            GA4UserFlowData userFlowData,
            string abTestGroup,
            Action abandonCartAction)
        {
            // Arguments are positional and must follow the view model constructor's order;
            // userFlowData is named but sits in its own position, which C# allows only because the
            // arguments after it stay in order.
            return new MandatorySignInWebCheckoutViewModel(
                stepTransition,
                defaultNavigateBackStep,
                cartLinksConfigProvider.GetWebCartLinksConfig(),
                cartParams,
                msConnectService,
                webUrlBuilder,
                abTestGroup,
                applicationMode,
                helpCenter,
                abandonCartAction,
                dialogService,
                ga4Analytics,
                sharedSettingsRepository,
                webCartWaitingConfig,
                userFlowData: userFlowData,
                logger,
                checkoutService,
                windowFlashingService,
                deviceIdService,
                fallbackPromoAvailability,
                uriOpener,
                trialAvailability);
        }
    }
}
