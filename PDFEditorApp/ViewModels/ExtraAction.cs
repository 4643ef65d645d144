/*
 * Features that the open-file dialog parameters, and other callers, can carry to say what the user
 * asked for.
 */
namespace PDFEditorApp.ViewModels
{
    public enum ExtraAction
    {
        /// <summary>
        /// None is the enum's zero value, so an unset ExtraAction field or default means no
        /// requested feature.
        /// </summary>
        None,
        EditTextAndImages,
        EditForms,
        FillAndSign,
        Compress,
        CreateBlankDocument,
        CreateFromScanner,
        CreateFromImage,
        CreateFromClipboard,
        CombineFiles,
        ReviewAndAnnotate,
        Protect,
        GoToPrint,
        ConvertToWord,
        ConvertToExcel,
        ConvertToEPub,
        ConvertFromOfficeDocuments,
        ConvertToImage,
        ShowOrganizePages,
        Flatten,
        ConvertToHtml,
        ConvertToRtf,
        ReadMode,
        ConvertToPowerpoint,
        RecognizeText,
        TranslatePDF,
        HeadersAndFooters,
        PageNumbers,
        Watermark,
        Background,
        QuickInvoice,
    }
}
