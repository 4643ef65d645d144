/*
 * Premium checks of the subscription editions (Store, installer and sideloaded): the editor's premium feature makes the user
 * premium, and an owned one-off edition does too.
 */
using MSAppNS.AppMode.Purchases;
using PDFEditor.Apps.Common.AppMode;

namespace PDFEditorApp.WindowsStore.PurchaseVerifiers
{
    public class PdfEditorPurchaseVerifier : PurchaseVerifier
    {
        protected override IEnumerable<string> PremiumFeatures => ProductPremiumFeatures;
        public override string OneOffEdition { get; } = PdfEditorOneOffFeatures.CurrentOneOffFeature;
        public override string PdfConvertFeature { get; } = "OSP-W-PDF-EXTRA-CONVERT";
        protected override IEnumerable<string> ProductPremiumFeatures { get; } = new List<string> { "OSP-W-PDF-EXTRA" };
        protected override IEnumerable<string> PreviousOneOffs { get; } = new List<string> { PdfEditorOneOffFeatures.CurrentOneOffFeature };
    }
}
