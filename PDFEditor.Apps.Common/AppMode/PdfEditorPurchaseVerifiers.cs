/*
 * The editor's purchase verifiers, shared by the editor and the notifier: the subscription editions
 * count the editor's premium and ultimate features and the one-off edition; the Store's also counts
 * the Store's subscriptions and one-off product.
 */
using MSAppNS.AppMode.Purchases;
using MSAppNS.WindowsStore.InApps;
using PDFEditor.Apps.Common.AppMode;

namespace PDF.Monetization.Purchases;

public class PdfEditorPurchaseVerifier : PurchaseVerifier
{
    protected override IEnumerable<string> PremiumFeatures => ProductPremiumFeatures;
    public override string OneOffEdition { get; } = PdfEditorOneOffFeatures.CurrentOneOffFeature;
    public override string PdfConvertFeature { get; } = "OSP-W-PDF-EXTRA-CONVERT";
    protected override IEnumerable<string> ProductPremiumFeatures { get; } = new List<string> { "OSP-W-PDF-EXTRA", "OSP-W-PDF-EXTRA-ULTIMATE" };
    protected override IEnumerable<string> PreviousOneOffs { get; } = new List<string> { PdfEditorOneOffFeatures.CurrentOneOffFeature };
}

public class MicrosoftStorePdfEditorPurchaseVerifier(IUwpInAppIdsProvider inAppIds) : PdfEditorPurchaseVerifier
{
    protected override IEnumerable<string> PremiumFeatures => base.PremiumFeatures.Concat(inAppIds.SupportedInAppIds).Append(inAppIds.OneOffStoreProductId);
}
