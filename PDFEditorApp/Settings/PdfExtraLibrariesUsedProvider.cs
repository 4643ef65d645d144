/*
 * Lists the libraries used in the About view. It loads two XML resources from the commonDotNet
 * assembly, the shared list first and then the PDF-specific one.
 */
using MSAppNS.Controls.FileMenuWindow.About;

namespace PDFEditorApp.Settings;

public class PdfExtraLibrariesUsedProvider : ILibrariesUsedProvider
{
    public IEnumerable<LibsUsed> Provide()
    {
        Uri sharedLibsUri = new Uri("pack://application:,,,/commonDotNet;component/Controls/FileMenuWindow/About/CommonLibs.xml");

        Uri specificPdfLibsUri = new Uri("pack://application:,,,/commonDotNet;component/Controls/FileMenuWindow/About/PDFLibs.xml");

        // Gives exactly two entries, in the same order as the URIs above. Each entry is loaded as
        // soon as Provide is called.
        return new List<LibsUsed>
        {
            LibrariesUsedGenerator.LoadLibrariesXmlResource(sharedLibsUri),
            LibrariesUsedGenerator.LoadLibrariesXmlResource(specificPdfLibsUri)
        };
    }
}
