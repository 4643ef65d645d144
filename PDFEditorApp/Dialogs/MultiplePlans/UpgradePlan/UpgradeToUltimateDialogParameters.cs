/*
 * Carries the source that opened the upgrade dialog and its analytics flow data.
 * ShowFeatureNotIncludedText is true for every source except the SearchText and CreateOrEditForms
 * names of TriggeredBySource.
 */
using MSAppNS.Utils.Analytics;
using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs.MultiplePlans.UpgradePlan;

class UpgradeToUltimateDialogParameters : IDialogParameters
{
    public UpgradeToUltimateDialogParameters(string clickedBy, GA4UserFlowData userFlowData)
    {
        ClickedBy = clickedBy;
        UserFlowData = userFlowData;
    }

    public string ClickedBy { get; }
    public GA4UserFlowData UserFlowData { get; }

    public bool ShowFeatureNotIncludedText
        => ClickedBy != TriggeredBySource.SearchText.ToString() &&
           ClickedBy != TriggeredBySource.CreateOrEditForms.ToString();
}
