/*
 * The installer build's in-app offers for each plans dialog, by plan name, with the discount code
 * and the in-app a subscription upgrades to.
 */
namespace PDFEditorApp.InApps
{
    public interface IWpfPdfExtraMultiInAppsProvider
    {
        string GetDiscountCode();

        IDictionary<string, string> GetMultiplePlansInApps();

        IDictionary<string, string> GetFaceliftedMultiplePlansInApps();

        IDictionary<string, string> GetPricelist2026InApps();

        string InAppForSubscriptionUpgrade { get; }
    }
}
