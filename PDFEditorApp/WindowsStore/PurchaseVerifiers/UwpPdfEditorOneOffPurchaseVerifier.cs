/*
 * Sets up purchase verification for the one-off edition. The premium features are exactly the
 * current one-off feature, the convert feature is named separately, and no earlier one-off
 * editions are listed.
 */
using System.Collections.Generic;
using System.Linq;
using MSAppNS.AppMode.Purchases;
using PDFEditor.Apps.Common.AppMode;

namespace PDFEditorApp.WindowsStore.PurchaseVerifiers;

public class UwpPdfEditorOneOffPurchaseVerifier : PurchaseVerifier
{
	/// <summary>
	/// Returns the same list as ProductPremiumFeatures, so the two can't drift apart.
	/// </summary>
	protected override IEnumerable<string> PremiumFeatures => ProductPremiumFeatures;
	public override string OneOffEdition { get; } = PdfEditorOneOffFeatures.CurrentOneOffFeature;
	public override string PdfConvertFeature { get; } = "OSP-W-PDF-EXTRA-CONVERT";
	protected override IEnumerable<string> ProductPremiumFeatures { get; } = new List<string> { PdfEditorOneOffFeatures.CurrentOneOffFeature };
	protected override IEnumerable<string> PreviousOneOffs { get; } = Enumerable.Empty<string>();
}
