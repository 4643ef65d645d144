/*
 * Configures the Stripe payment dialog for the mandatory sign-in flow by giving its base class the
 * mandatory sign-in checkout factories. All checkout behaviour lives in the base; this class only
 * chooses which factories it uses.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using MSAppNS.Controls.Dialogs.Payment;
using MSAppNS.Controls.Dialogs.Payment.Success.Factories;
using MSAppNS.Controls.Dialogs.Payment.WebCheckout.Factories;
using MSAppNS.TagManager.Providers.ABTests;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using OfficeSuite.Settings;

namespace PDFEditorApp.GoPremium
{
    /// <summary>
    /// The base receives the two factories as named arguments placed in their own positions,
    /// followed by positional logger and fallbackPromoAvailability, so the order must match the
    /// base constructor's parameters.
    /// </summary>
    class StripeMandatorySignInPaymentDialogViewModel : StripePaymentDialogViewModel
    {
        /// <summary>
        /// Holds the same factory instances that were given to the base, set once in the
        /// constructor.
        /// </summary>
        private readonly MandatorySignInPaymentCheckoutVMFactory inAppCheckoutVMFactory;
        private readonly MandatorySignInWebCheckoutVMFactory webCheckoutViewModelFactory;
        /// <summary>
        /// The base builds its checkout steps with the mandatory sign-in factories; it gets no
        /// success factory, since these checkouts end in the mandatory login dialog.
        /// </summary>
        public StripeMandatorySignInPaymentDialogViewModel(
            IUserProvider userProvider,
            IABTestGroup abTestGroup,
            ISharedSettingsRepository settingsRepository,
            IAbandonedPurchaseConfigProvider abandonedPurchaseConfigProvider,
            ICartLinksConfigProvider cartLinksConfigProvider,
            MandatorySignInPaymentCheckoutVMFactory mandatorySignInPaymentCheckoutVMFactory,
            MandatorySignInWebCheckoutVMFactory mandatorySignInWebCheckoutViewModelFactory,
            ILogger logger,
            MSAppNS.Controls.Dialogs.FallbackPromo.IFallbackPromoAvailability fallbackPromoAvailability) : base(
                userProvider,
                abTestGroup,
                settingsRepository,
                abandonedPurchaseConfigProvider,
                cartLinksConfigProvider,
                paymentCheckoutVMFactory: mandatorySignInPaymentCheckoutVMFactory,
                webCheckoutViewModelFactory: mandatorySignInWebCheckoutViewModelFactory,
                paymentSuccessVMFactory: null,
                logger,
                fallbackPromoAvailability)
        {
            // The base constructor runs first, so these fields are still unset while it executes.
            this.inAppCheckoutVMFactory = mandatorySignInPaymentCheckoutVMFactory;
            this.webCheckoutViewModelFactory = mandatorySignInWebCheckoutViewModelFactory;
        }
    }
}
