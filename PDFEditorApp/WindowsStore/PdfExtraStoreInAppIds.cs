/*
 * Provides the Store in-app ids. The one-off store product id and in-app id come from
 * configuration and Secrets, and the list of supported ids is stored exactly as the caller gives
 * it.
 */
using System.Collections.Generic;
using MSAppNS;
using MSAppNS.WindowsStore.InApps;

namespace PDFEditorApp.WindowsStore;

public class PdfExtraStoreInAppIds : IUwpInAppIdsProvider
{
	public PdfExtraStoreInAppIds(IEnumerable<string> supportedInAppIds)
	{
		SupportedInAppIds = supportedInAppIds;
	}

	public string OneOffStoreProductId { get; } = AppConfiguration.PdfExtraOneOffStoreProductId;
	public string OneOffInAppId { get; } = Secrets.PdfExtraOneOffInAppId;
	public IEnumerable<string> SupportedInAppIds { get; }
}
