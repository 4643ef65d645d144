/*
 * Supplies an app-links provider whose five getters each return string.Empty, so every link it is
 * asked for comes back empty rather than null.
 */
using MSAppNS.TagManager.Providers.AppLinks;

namespace PDFEditorApp.TagManager;

internal class NullOfficeSuiteAppLinks : IOfficeSuiteAppsLinksConfigProvider
{
	public string GetOfficeSuite2020DownloadUrl()
	{
		return string.Empty;
	}
	public string GetOfficeSuite2021DownloadUrl()
	{
		return string.Empty;
	}
	public string GetOfficeSuitePlansWhenDownloadOneOffUrl()
	{
		return string.Empty;
	}
	public string GetPdfExtraDirectDownloadUrl()
	{
		return string.Empty;
	}
	public string GetPdfExtraDownloadUrl()
	{
		return string.Empty;
	}
}
