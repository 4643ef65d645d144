/*
 * Backs the upgrade-to-Ultimate dialog. OnDialogOpened stores the source and flow data, copies the
 * feature-not-included flag and records a premium-shown event. The upgrade command later reuses
 * those values to record the click, start the subscription upgrade and close the dialog, so it
 * relies on OnDialogOpened having run first.
 */
using MSAppNS.Utils.Analytics;
using MSAppNS.DialogServices;
using Pdf.Localization.Resources;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows.Input;
using MSAppNS.MSConnect.Upgrade;

namespace PDFEditorApp.Dialogs.MultiplePlans.UpgradePlan;

class UpgradeToUltimateDialogViewModel : DialogAware
{
    private readonly IGA4Analytics ga4Analytics;
    private readonly IPdfExtraUpgrader upgrader;
    private GA4UserFlowData userFlowData;
    private string clickedBy;

    public UpgradeToUltimateDialogViewModel(IGA4Analytics ga4Analytics, IPdfExtraUpgrader upgrader)
    {
        this.ga4Analytics = ga4Analytics;
        this.upgrader = upgrader;
        UpgradeCommand = new DelegateCommand(Upgrade);
    }

    public override void OnDialogOpened(IDialogParameters dialogParameters)
    {
        // A direct cast, so any other parameter type throws InvalidCastException, while null
        // passes the cast and fails on the next member access.
        var parameters = (UpgradeToUltimateDialogParameters) dialogParameters;
        clickedBy = parameters.ClickedBy;
        userFlowData = parameters.UserFlowData;
        ShowFeatureNotIncludedText = parameters.ShowFeatureNotIncludedText;

        ga4Analytics.TrackPremiumShownStep1(userFlowData, nameof(UpgradeToUltimateDialog));
    }

    public bool ShowFeatureNotIncludedText { get; private set; }

    /// <summary>
    /// Resource key names, not localized text; a new array is built on each read.
    /// </summary>
    public IEnumerable<string> Features => new[]
    {
        nameof(PdfStrings.UpgradeToUltimateFeatureConvert),
        nameof(PdfStrings.UpgradeToUltimateFeatureCreate),
        nameof(PdfStrings.UpgradeToUltimateFeatureRecognize),
        nameof(PdfStrings.CreateAndEditFormsFeature),
        nameof(PdfStrings.UpgradeToUltimateFeatureMobidrive),
        nameof(PdfStrings.UpgradeToUltimateFeatureMobileVersions),
    };

    public ICommand UpgradeCommand { get; }

    private void Upgrade()
    {
        ga4Analytics.TrackPremiumClicked(userFlowData);
        upgrader.UpgradeSubscription(clickedBy, userFlowData);
        // Closes after the upgrade call returns, passing no result.
        RaiseRequestClose(null);
    }
}
