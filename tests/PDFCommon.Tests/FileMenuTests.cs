/*
 * The file menu's print permission check.
 */
using PDF.Controls;
using PDFCommon.Utils;
using Xunit;

namespace PDFCommon.Tests
{
    /// <summary>
    /// Checks PasswordUtils.HasPermissions for printing, which needs both print and signature
    /// rights, on no document, a default document and a print-only one.
    /// </summary>
    public class FileMenuTests
    {
        [Fact]
        public void PrintingNeedsPrintAndSignaturePermissions()
        {
            Assert.True(PasswordUtils.HasPermissions(null, Permissions.PrintAndCreateSignature));
            Assert.True(PasswordUtils.HasPermissions(new PDF.Core.Document(), Permissions.PrintAndCreateSignature));
            // Print alone falls short of the combined flag.
            Assert.False(PasswordUtils.HasPermissions(new PDF.Core.Document { Permissions = Permissions.Print }, Permissions.PrintAndCreateSignature));
        }
    }
}
