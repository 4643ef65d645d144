/*
 * The editor's product identity as the framework asks for it: its product id, the premium
 * features relevant to it, the rate service (the editor rates through its own rate-us dialog),
 * the share message and the installer's report of a sideloaded install.
 */
using MSAppNS.Analytics;
using MSAppNS.MSConnect.Features;
using MSAppNS.Partners.UpSwell;
using MSAppNS.RateService;
using MSAppNS.Utils.EmailAttachment;
using PDFEditor.Apps.Common.AppMode;

namespace PDFEditorApp.Main
{
    public class PdfEditorProductId : IProductId
    {
    }

    public class PdfExtraFeatures : IProductRelevantFeatures
    {
        public IEnumerable<string> Features { get; } = new[]
        {
            "OSP-W-PDF-EXTRA",
            "OSP-W-PDF-EXTRA-CONVERT",
            PdfExtraPremiumFeatureConstants.PdfExtraConvertDocumentsToPdf,
            PdfExtraPremiumFeatureConstants.PdfExtraConvertPaidEngines,
            PdfExtraPremiumFeatureConstants.PdfExtraEditForms,
        };
    }

    public class PdfExtraDummyRateProductService : IRateProductService
    {
    }

    public class PdfExtraShareMessageBodyProvider : ShareMessageBodyProvider
    {
    }

    public class PdfEditorSideloadingClientInstalledDataSender : IClientInstalledDataSender
    {
    }
}
