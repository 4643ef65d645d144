/*
 * The Store edition's identifiers and app secret. Their values are provisioned with the release
 * build and are not kept in the source; these placeholders match no package or product.
 */
namespace PDFEditorApp
{
    internal static class Secrets
    {
        public const string PdfExtraOneOffInAppId = "";
        public const string MicrosoftStorePdfExtraOneOffAppId = "";
        public const string MicrosoftStorePdfExtraOneOffAppSecret = "";
        public const string PdfExtraOneOffPackageFamilyName = "";
        public const string PdfExtraOneOffTestPackageFamilyName = "";
        public const string MicrosoftStoreMobiPdfAppId = "";
        public const string SideloadingMobiPdfAppId = "";
    }
}
