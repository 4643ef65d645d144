/*
 * Exposes the PdfStrings resources through ResourceManagerBase; its CultureInfo reads and writes
 * PdfStrings.Culture, so setting either one changes the culture used by both.
 */
using System.Globalization;
using System.Resources;
using Pdf.Localization.Resources;
using QuareFen.Core;

namespace PDFEditor.Apps.Common
{
    public class PdfResourceManager : ResourceManagerBase
    {
        public override CultureInfo CultureInfo
        {
            get => PdfStrings.Culture;
            set => PdfStrings.Culture = value;
        }

        protected override ResourceManager ResourceManager => PdfStrings.ResourceManager;
    }
}
