/*
 * The sideloaded build's check for the old installer build of the editor, which the MSI cleanup
 * dialog removes.
 */
using MSAppNS.Controls.Dialogs.MsiToMsixMigration;

namespace PDFEditorApp.MsiMigration
{
    public class PDFExtraMsiInstallationChecker : IMsiInstallationChecker
    {
    }
}
