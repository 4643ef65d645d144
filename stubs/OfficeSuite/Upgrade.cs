/*
 * Stand-in for the maker's purchase path (MSAppNS.MSConnect.Upgrade, MSAppNS.WebServices,
 * MSAppNS.Utils.Analytics): the upgrade contract, cart parameters and the cart flow, the checkout
 * and pricing services and the analytics events. The services are hosts: prices come from a file in
 * the app's data folder, no trial and no purchase comes back, and the analytics send nothing.
 */
using System.Windows;
using System.Windows.Input;
using MSAppNS.DialogServices;
using MSAppNS.Partners;
using MSAppNS.Utils.Analytics;
using MSAppNS.Utils.ProductName;
using MSAppNS.WebServices;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;

namespace MSAppNS.Utils.Analytics
{
    public enum TriggeredBySource
    {
        Default,
        LockedFeature,
        SidePanel,
        Tips,
        Welcome,
        SearchText,
        CreateOrEditForms,
    }

    /// <summary>
    /// Where a purchase flow started, carried to the analytics events along it.
    /// </summary>
    public class GA4UserFlowData(string hint, TriggeredBySource triggeredBy = TriggeredBySource.Default)
    {
        public string Hint { get; } = hint;

        public string ScreenName { get; private set; }

        /// <summary>
        /// Names the screen the flow reached, unless one is named already.
        /// </summary>
        public bool TryAddScreenName(string screenName)
        {
            if (ScreenName != null)
                return false;

            ScreenName = screenName;
            return true;
        }
    }

    public class PopupShownUserFlowData(string triggerSource, string popupName, AppMode.IApplicationMode applicationMode)
        : GA4UserFlowData(popupName)
    {
        public string TriggerSource { get; } = triggerSource;
    }

}

namespace MSAppNS.WebServices
{
    public sealed record Currency(string Code, string Symbol);

    /// <summary>
    /// One priced plan from the pricing service.
    /// </summary>
    public sealed record Plan(string InApp, decimal Price, Currency Currency, int TrialDays)
    {
        public int TrialPeriod => TrialDays;

        public PlanAdditionalInfo AdditionalInfo { get; init; } = new(0);

        public string GetPriceFormated() => $"{Currency.Symbol}{Price:0.00}";

        public string GetZeroPriceFormated() => $"{Currency.Symbol}{0m:0.00}";
    }

    /// <summary>
    /// What a plan grants besides its features: the mobile devices it covers.
    /// </summary>
    public sealed record PlanAdditionalInfo(int DevicesMobile);

    /// <summary>
    /// The plans the pricing service priced, by in-app id.
    /// </summary>
    public sealed record PlansInfo(IReadOnlyDictionary<string, Plan> Plans)
    {
        public Plan GetPlan(string inApp) => Plans.TryGetValue(inApp, out var plan) ? plan : null;

        /// <summary>
        /// The currency the plans are priced in; none when nothing is priced.
        /// </summary>
        public Currency Currency => Plans.Values.FirstOrDefault()?.Currency;
    }

    public interface IPricingInfoService
    {
        Task<PlansInfo> GetPlansInfo(IEnumerable<string> inApps);
    }

    /// <summary>
    /// The pricing server is a host: it prices the asked in-apps that Prices.json in the app's data
    /// folder lists (in-app id: Price and Currency), with no trial; without the file nothing is priced.
    /// </summary>
    public class PricingInfoService : IPricingInfoService
    {
        public Task<PlansInfo> GetPlansInfo(IEnumerable<string> inApps)
        {
            var file = System.IO.Path.Combine(PathConstants.ApplicationDataDirectory, "Prices.json");
            var prices = System.IO.File.Exists(file) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, PriceEntry>>(System.IO.File.ReadAllText(file)) : [];
            return Task.FromResult(new PlansInfo(inApps.Where(inApp => inApp != null && prices.ContainsKey(inApp)).Distinct()
                .ToDictionary(inApp => inApp, inApp => new Plan(inApp, prices[inApp].Price, new Currency(prices[inApp].Currency, prices[inApp].Currency + " "), 0))));
        }

        private sealed record PriceEntry(decimal Price, string Currency);
    }

    public interface ICheckoutService
    {
        Task<int> GetTrialPeriodDays(string inApp);
    }

    /// <summary>
    /// The checkout server is a host: it grants no trial.
    /// </summary>
    public class CheckoutService(IProductNameProvider productNameProvider, PartnerDiscount partnerDiscount, ITelemetry telemetry) : ICheckoutService
    {
        public Task<int> GetTrialPeriodDays(string inApp) => Task.FromResult(0);
    }

    public interface IWebUrlBuilder
    {
    }

    /// <summary>
    /// The user is signed out, so a web address gets no account added: it stays as it is.
    /// </summary>
    public class WebUrlBuilder : IWebUrlBuilder
    {
        public string Build(string url) => url;
    }
}

namespace MSAppNS.MSConnect.Upgrade
{
    public interface IUpgrader
    {
        ICommand GoPremiumCommand { get; }

        Task ShowPremiumOffers(bool isAutoPrompted, string clickedBy, GA4UserFlowData userFlowData);
    }

    public interface IBackToAppProtocolService
    {
    }

    public sealed record CartRedirectParams(string SuccessUrl = null, int Quantity = 1);

    /// <summary>
    /// What the cart opens with: the plan, the discount, whether a trial is offered and why.
    /// </summary>
    public class CartParams
    {
        public CartParams(string clickedBy, string discountCode, bool isTrialAvailable, string inApp, string upgradeReason, bool isAutoPrompted, bool isPreSelected, string productId)
            : this(clickedBy, discountCode, isTrialAvailable, inApp, upgradeReason, null, isAutoPrompted, isPreSelected, 1)
        {
            ProductId = productId;
        }

        public CartParams(string clickedBy, string discountCode, bool isTrialAvailable, string inApp, string upgradeReason, CartRedirectParams cartRedirectParams,
            bool isAutoPrompted, bool isPreSelected, int quantity)
        {
            ClickedBy = clickedBy;
            DiscountCode = discountCode;
            IsTrialAvailable = isTrialAvailable;
            InApp = inApp;
            UpgradeReason = upgradeReason;
            CartRedirectParams = cartRedirectParams;
            IsAutoPrompted = isAutoPrompted;
            IsPreSelected = isPreSelected;
            Quantity = quantity;
        }

        public string ClickedBy { get; }

        public string DiscountCode { get; }

        public bool IsTrialAvailable { get; }

        public string InApp { get; }

        public string UpgradeReason { get; }

        public CartRedirectParams CartRedirectParams { get; }

        public bool IsAutoPrompted { get; }

        public bool IsPreSelected { get; }

        public int Quantity { get; }

        public string ProductId { get; }
    }

    /// <summary>
    /// Opens the payment dialog for the cart.
    /// </summary>
    public class CartUpgrade(IPaymentDialogService dialogService, ILogger logger)
    {
        protected readonly ILogger logger = logger;

        public Task Upgrade(CartParams cartParams, GA4UserFlowData userFlowData, WindowStartupLocation cartWindowStartupLocation)
        {
            ShowPaymentDialog(cartParams, userFlowData, cartWindowStartupLocation);
            return Task.CompletedTask;
        }

        protected virtual void ShowPaymentDialog(CartParams cartParams, GA4UserFlowData userFlowData, WindowStartupLocation cartWindowStartupLocation)
        {
            dialogService.ShowPaymentDialog(new MSAppNS.DialogServices.Parameters.PaymentDialogParameters(cartParams, userFlowData), null, cartWindowStartupLocation);
        }
    }

    /// <summary>
    /// The trial length offered with the featured plan: none, as the checkout grants none.
    /// </summary>
    public class TrialDurationGetter(ICheckoutService checkoutService)
    {
    }
}
