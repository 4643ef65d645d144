/*
 * Lists the default in-app features for the one-off edition: the current one-off feature, plus the
 * same convert feature that the subscription list carries.
 */
using MSAppNS.WindowsStore.SubscriptionFeaturesProvider;
using System.Collections.Generic;
using PDFEditor.Apps.Common.AppMode;

namespace PDFEditorApp.WindowsStore
{
	class PdfEditorOneOffInAppDefaultFeatures : IInAppDefaultFeatures
	{
		public IEnumerable<string> Features { get; } =
			new List<string>
			{
				PdfEditorOneOffFeatures.CurrentOneOffFeature,
				"OSP-W-PDF-EXTRA-CONVERT",
			};
	}
}
