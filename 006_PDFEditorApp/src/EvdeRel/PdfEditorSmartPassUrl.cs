using MSAppNS.Partners.EvdeRel;
using static MSAppNS.Partners.EvdeRel.EvdeRelSmartpassOffers;

namespace PDFEditorApp.EvdeRel
{
    /// <summary>
    /// Partner offer address for the PDF editor.
    /// </summary>
    internal class PdfEditorSmartPassUrl : ISmartPassUrl
    {
        public string Url => "https://smartpass.example/pdfextra/";
    }
}
