/*
 * The header or footer slot that a text box of the header and footer dialog edits.
 */
namespace PDFEditorApp.ViewModels
{
    public enum SelectedPosition
    {
        None,
        HeaderLeft,
        HeaderCenter,
        HeaderRight,
        FooterLeft,
        FooterCenter,
        FooterRight
    }
}
