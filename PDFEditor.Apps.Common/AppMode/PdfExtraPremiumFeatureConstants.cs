/*
 * Holds one fixed key per premium feature. Because these are consts, their values are compiled
 * into every caller that reads them.
 */
namespace PDFEditor.Apps.Common.AppMode;

public static class PdfExtraPremiumFeatureConstants
{
    public const string PdfExtraConvertDocumentsToPdf = "OSP-W-PDF-EXTRA-CONVERT-TO-PDF";
    public const string PdfExtraConvertPaidEngines = "OSP-W-PDF-EXTRA-CONVERT-PAID-ENGINES";
    public const string PdfExtraEditForms = "OSP-W-PDF-EXTRA-FORMS";
}
