/*
 * The feature that the one-off (lifetime) edition of the editor grants.
 */
namespace PDFEditor.Apps.Common.AppMode;

public static class PdfEditorOneOffFeatures
{
    public const string CurrentOneOffFeature = "OSP-W-PDF-EXTRA-ONE-OFF";
}
