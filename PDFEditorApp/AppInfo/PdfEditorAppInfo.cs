/*
 * The editor's app registrations with the connection service: the Store subscription edition and
 * the installer and sideloaded builds, and the one-off edition's sign-in details.
 */
using MSAppNS.Controls.Dialogs.Login.OneOff;
using MSAppNS.MSConnect.AppInfo;
using PDFEditorApp;

namespace PDFEditorCommon.AppInfo
{
    public class MicrosoftStoreMobiPDFAppInfo : IAppInfo
    {
        public string AppId => Secrets.MicrosoftStoreMobiPdfAppId;
    }

    public class SideloadingMobiPDFAppInfo : IAppInfo
    {
        public string AppId => Secrets.SideloadingMobiPdfAppId;
    }

    public class PdfExtraOneOffDetails : IOneOffDetails
    {
    }
}
