/*
 * The editor's upgrader: besides the offers every app shows, it upgrades an existing subscription
 * to a higher plan and starts the purchase of a given plan.
 */
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;

namespace PDFEditorApp.Dialogs
{
    public interface IPdfExtraUpgrader : IUpgrader
    {
        Task UpgradeSubscription(string clickedBy, GA4UserFlowData userFlowData);

        Task Upgrade(string clickedBy, string inApp, bool isTrialAvailable, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams);

        Task Upgrade(string clickedBy, string inApp, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams);
    }
}
