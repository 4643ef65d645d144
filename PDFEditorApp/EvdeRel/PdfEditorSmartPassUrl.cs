/*
 * Supplies the fixed smart-pass address that the partner interface asks for.
 */
using MSAppNS.Partners.EvdeRel;

namespace PDFEditorApp.EvdeRel
{
    internal class PdfEditorSmartPassUrl : ISmartPassUrl
    {
        public string Url => "https://smartpass.example/pdfextra/";
    }
}
