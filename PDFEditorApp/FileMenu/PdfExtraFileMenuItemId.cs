/*
 * Holds the string identifier "Create" for a PDF editor file menu item.
 */
namespace PDFEditorApp.FileMenu
{
    class PdfExtraFileMenuItemId
    {
        public const string Create = nameof(Create);
    }
}
