/*
 * Supplies the Store app id and app secret for the one-off edition, both taken from Secrets.
 */
using MSAppNS.MSConnect.AppInfo;

namespace PDFEditorApp.WindowsStore
{
	public class MicrosoftStorePdfExtraOneOffAppInfo : IAppInfo
	{
		public string AppId => Secrets.MicrosoftStorePdfExtraOneOffAppId;

		public string AppSecret { get; } = Secrets.MicrosoftStorePdfExtraOneOffAppSecret;
	}
}
