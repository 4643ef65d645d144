/*
 * Lists the two default in-app feature ids for the subscription edition; the list is built once
 * per instance.
 */
using MSAppNS.WindowsStore.SubscriptionFeaturesProvider;
using System.Collections.Generic;

namespace PDFEditorApp.WindowsStore
{
	class PdfEditorInAppDefaultFeatures : IInAppDefaultFeatures
	{
		public IEnumerable<string> Features { get; } =
			new List<string>
			{
				"OSP-W-PDF-EXTRA",
				"OSP-W-PDF-EXTRA-CONVERT",
			};
	}
}
