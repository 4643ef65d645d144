/*
 * Purposes for which the user may be asked to select a file.
 */
namespace PDFEditorApp.Utils
{
    public enum SelectFileFor
    {
        CombineFiles,
        AddImage,
        AttachFile,
        InsertPagesFromFile,
        SignatureImage,
    };
}
