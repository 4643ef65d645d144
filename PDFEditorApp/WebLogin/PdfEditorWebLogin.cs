/*
 * The editor's part of the web sign-in: its Google client, and the e-mail consent asked after a
 * sign-in, which the editor does not ask.
 */
using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.Login.WebLogin;

namespace PDFEditorApp.WebLogin
{
    public class PdfEditorGoogleClientId : IGoogleClientId
    {
    }

    public class PdfEmailConsentDialogProvider : IEmailConsentDialogProvider
    {
        public Task ExecuteEmailConsent() => Task.CompletedTask;
    }
}
