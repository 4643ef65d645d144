/*
 * Job 5: the file menu's print permission check and the PDF info page.
 */
using MSAppNS.Controls.FileMenuWindow.Info;
using PDF.Controls;
using PDFCommon.Utils;
using PDFCommon.ViewModels.FileMenu;
using Xunit;

namespace PDFCommon.Tests
{
    public class FileMenuTests
    {
        [Fact]
        public void PrintingNeedsPrintAndSignaturePermissions()
        {
            Assert.True(PasswordUtils.HasPermissions(null, Permissions.PrintAndCreateSignature));
            Assert.True(PasswordUtils.HasPermissions(new PDF.Core.Document(), Permissions.PrintAndCreateSignature));
            Assert.False(PasswordUtils.HasPermissions(new PDF.Core.Document { Permissions = Permissions.Print }, Permissions.PrintAndCreateSignature));
        }

        [Fact]
        public void TheInfoPageShowsNoFileVersions()
        {
            var item = new PdfInfoFileMenuItem(null, null, null, null, null, null, null, null, null);

            item.Activate();

            Assert.False(Assert.IsType<InfoViewModel>(item.Content).ShowFileVersions);
        }
    }
}
