/*
 * Stand-in for the maker's payment dialog (MSAppNS.Controls.Dialogs.Payment.*), its parameters and
 * result (MSAppNS.DialogServices.Parameters/Results) and the wizard's transition arguments: a
 * wizard whose page is the in-app checkout or the web checkout, built by the factories it is
 * given; a cart closed unpaid is recorded for the notifier's reminder. The payment service behind
 * the checkout is not here: no order completes, so the success page is never reached and the user
 * stays unpaid.
 */
using System.Windows.Input;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.FallbackPromo;
using MSAppNS.Controls.Dialogs.Payment.Checkout;
using MSAppNS.Controls.Dialogs.Payment.Success.Factories;
using MSAppNS.Controls.Dialogs.Payment.WebCheckout;
using MSAppNS.Controls.Dialogs.Payment.WebCheckout.Factories;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.Help;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Settings;
using MSAppNS.TagManager.Providers.ABTests;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using OfficeSuite.Settings;
using OfficeSuite.TagManager.AppLinks;
using Prism.Mvvm;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;
using MSAppNS.Windows;

namespace MSAppNS.Controls.Dialogs.Payment
{
    /// <summary>
    /// What the checkout hands on to the page after a completed payment.
    /// </summary>
    public class PaymentTransitionArguments
    {
    }

    /// <summary>
    /// The payment wizard: it opens on the web checkout when it has a factory for it, else on the
    /// in-app checkout. A cart left unpaid closes it, saying whether the fallback offer follows.
    /// </summary>
    public class StripePaymentDialogViewModel : WizardViewModel
    {
        public const string CheckoutStep = "Checkout";
        public const string WebCheckoutStep = "WebCheckout";

        private readonly IABTestGroup abTestGroup;
        private readonly ISharedSettingsRepository settingsRepository;
        private readonly IAbandonedPurchaseConfigProvider abandonedPurchaseConfigProvider;
        private readonly PaymentCheckoutVMFactory paymentCheckoutVMFactory;
        private readonly WebCheckoutViewModelFactory webCheckoutViewModelFactory;
        private readonly IFallbackPromoAvailability fallbackPromoAvailability;
        private CartParams cartParams;
        private GA4UserFlowData userFlowData;
        private bool paid;

        public StripePaymentDialogViewModel(IUserProvider userProvider, IABTestGroup abTestGroup, ISharedSettingsRepository settingsRepository,
            IAbandonedPurchaseConfigProvider abandonedPurchaseConfigProvider, ICartLinksConfigProvider cartLinksConfigProvider,
            PaymentCheckoutVMFactory paymentCheckoutVMFactory, WebCheckoutViewModelFactory webCheckoutViewModelFactory,
            PaymentSuccessVMFactory paymentSuccessVMFactory, ILogger logger, IFallbackPromoAvailability fallbackPromoAvailability)
        {
            this.abTestGroup = abTestGroup;
            this.settingsRepository = settingsRepository;
            this.abandonedPurchaseConfigProvider = abandonedPurchaseConfigProvider;
            this.paymentCheckoutVMFactory = paymentCheckoutVMFactory;
            this.webCheckoutViewModelFactory = webCheckoutViewModelFactory;
            this.fallbackPromoAvailability = fallbackPromoAvailability;
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            if (parameters is PaymentDialogParameters paymentParameters)
            {
                cartParams = paymentParameters.CartParams;
                userFlowData = paymentParameters.UserFlowData;
            }

            InitializeFirstStep(webCheckoutViewModelFactory != null ? WebCheckoutStep : CheckoutStep);
        }

        /// <summary>
        /// Only a completed payment finishes the wizard.
        /// </summary>
        public override void Finish()
        {
            paid = true;
            base.Finish();
        }

        /// <summary>
        /// A cart closed with nothing paid is recorded in the shared settings, where the notifier
        /// schedules its reminder, when the configuration enables the reminder.
        /// </summary>
        public override void OnDialogClosed()
        {
            if (!paid && abandonedPurchaseConfigProvider.GetAbandonedPurchaseConfig().PurchaseNotificationEnabled)
                settingsRepository.Write((IAbandonedPurchaseSettings settings) => settings.CartAbandonedUtc = DateTime.UtcNow);
        }

        protected override IWizardStep CreateStepViewModel(string stepId)
        {
            return stepId switch
            {
                CheckoutStep when paymentCheckoutVMFactory != null =>
                    paymentCheckoutVMFactory.Create(this, null, cartParams, userFlowData, abTestGroup?.ABTestGroup, null),
                WebCheckoutStep when webCheckoutViewModelFactory != null =>
                    webCheckoutViewModelFactory.Create(this, null, cartParams, userFlowData, abTestGroup?.ABTestGroup, () => RaiseRequestClose(new DialogServices.Results.PaymentDialogResult(fallbackPromoAvailability.IsFallbackOfferAvailable))),
                _ => throw new ArgumentException("Not supported step", nameof(stepId))
            };
        }
    }

    /// <summary>
    /// Builds the in-app checkout page of the payment wizard.
    /// </summary>
    public abstract class PaymentCheckoutVMFactory
    {
        public abstract PaymentCheckoutViewModel Create(IStepTransition stepTransition, string defaultNavigateBackStep, CartParams cartParams,
            GA4UserFlowData userFlowData, string abTestGroup, Uri loadingAnimation);
    }

    /// <summary>
    /// A checkout page; completing the payment goes on to the success page.
    /// </summary>
    public abstract class CheckoutStepViewModel(IStepTransition stepTransition, string defaultNavigateBackStep, IGA4Analytics ga4Analytics)
        : BindableBase, IWizardStep
    {
        protected readonly IStepTransition stepTransition = stepTransition;
        protected readonly IGA4Analytics ga4Analytics = ga4Analytics;

        public abstract string Id { get; }
    }
}

namespace MSAppNS.Controls.Dialogs.Payment.Checkout
{
    /// <summary>
    /// The in-app checkout page. The payment service is not here, so ShowSuccess is never reached.
    /// </summary>
    public class PaymentCheckoutViewModel(IStepTransition stepTransition, string defaultNavigateBackStep, IGA4Analytics ga4Analytics,
        CartParams cartParams, GA4UserFlowData userFlowData, Uri loadingAnimation, ICheckoutService checkoutService,
        ICartLinksConfigProvider cartLinksConfigProvider, IMSConnectService msConnectService, IWebUrlBuilder webUrlBuilder,
        IPaymentDialogService dialogService, string abTestGroup, ILogger logger, IDeviceIdService deviceIdService)
        : CheckoutStepViewModel(stepTransition, defaultNavigateBackStep, ga4Analytics)
    {
        public override string Id => StripePaymentDialogViewModel.CheckoutStep;

        protected virtual void ShowSuccess(PaymentTransitionArguments paymentTransitionArguments)
        {
            stepTransition.Finish();
        }
    }
}

namespace MSAppNS.Controls.Dialogs.Payment.WebCheckout
{
    /// <summary>
    /// The web checkout page. The web cart is not here, so NavigateToSuccessStep is never reached;
    /// Leave runs the abandon-cart action the page is handed.
    /// </summary>
    public class WebCheckoutViewModel(IStepTransition stepTransition, string defaultNavigateBackStep, WebCartLinksConfig cartLinks,
        CartParams cartParams, IMSConnectService msConnectService, IWebUrlBuilder webUrlBuilder, string abTestGroup,
        IApplicationMode applicationMode, HelpCenter helpCenter, Action abandonCartAction, ISharedSettingsRepository sharedSettingsRepository,
        IWebCartWaitingConfig webCartWaitingConfig, GA4UserFlowData userFlowData, IGA4Analytics ga4Analytics, ILogger logger,
        ICheckoutService checkoutService, IWindowFlashingService windowFlashingService, IDeviceIdService deviceIdService,
        IFallbackPromoAvailability fallbackPromoAvailability, IUriOpener uriOpener, ITrialAvailability trialAvailability)
        : CheckoutStepViewModel(stepTransition, defaultNavigateBackStep, ga4Analytics)
    {
        public override string Id => StripePaymentDialogViewModel.WebCheckoutStep;

        public ICommand LeaveCommand { get; } = new Prism.Commands.DelegateCommand(abandonCartAction);

        protected virtual void NavigateToSuccessStep(PaymentTransitionArguments paymentTransitionArguments)
        {
            stepTransition.Finish();
        }
    }
}

namespace MSAppNS.Controls.Dialogs.Payment.WebCheckout.Factories
{
    /// <summary>
    /// Builds the web checkout page of the payment wizard.
    /// </summary>
    public abstract class WebCheckoutViewModelFactory
    {
        public abstract WebCheckoutViewModel Create(IStepTransition stepTransition, string defaultNavigateBackStep, CartParams cartParams,
            GA4UserFlowData userFlowData, string abTestGroup, Action abandonCartAction);
    }
}

namespace MSAppNS.Controls.Dialogs.Payment.Success.Factories
{
    /// <summary>
    /// Builds the page shown after a completed payment.
    /// </summary>
    public abstract class PaymentSuccessVMFactory
    {
    }
}

namespace MSAppNS.DialogServices.Parameters
{
    public class PaymentDialogParameters(CartParams cartParams, GA4UserFlowData userFlowData) : IDialogParameters
    {
        public CartParams CartParams { get; } = cartParams;

        public GA4UserFlowData UserFlowData { get; } = userFlowData;
    }

    /// <summary>
    /// Opens the activate-with-a-key dialog; who asked for it.
    /// </summary>
    public class ActivateKeyDialogParameters(string clickedBy) : IDialogParameters
    {
    }

    /// <summary>
    /// Opens the fallback offer: the plan, the product bought, and the analytics flow.
    /// </summary>
    public class FallbackDialogParameters(Plan fallbackPlan, string fallbackInApp, GA4UserFlowData userFlowData) : IDialogParameters
    {
        public Plan FallbackPlan { get; } = fallbackPlan;

        public string FallbackInApp { get; } = fallbackInApp;

        public GA4UserFlowData UserFlowData { get; } = userFlowData;
    }
}

namespace MSAppNS.DialogServices.Results
{
    /// <summary>
    /// How the payment dialog ended: whether the fallback offer may follow.
    /// </summary>
    public class PaymentDialogResult(bool fallbackOfferAvailable) : IDialogResult
    {
        public bool FallbackOfferAvailable { get; } = fallbackOfferAvailable;
    }
}

namespace MSAppNS.Controls.Dialogs.TransitionArguments
{
    /// <summary>
    /// Handed to the trial-started page: how long the trial runs.
    /// </summary>
    public class TrialStartedArguments(int trialDuration, string trialPeriod)
    {
    }
}

namespace MSAppNS.Controls.Dialogs.Login.AssociateSubscription
{
    /// <summary>
    /// Handed to the page after a purchase: the store's answer on saving the payment, and the
    /// account it was tied to.
    /// </summary>
    public class AssociationResultArguments(object savePaymentResult, string msConnectAlias)
    {
    }
}
