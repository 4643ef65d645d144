/*
 * What the editor's own dialogs hand back when they close.
 */
using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs.Results
{
    /// <summary>
    /// Whether a new document was made from the images or the clipboard.
    /// </summary>
    public class CreateFileFromImageResult : IDialogResult
    {
        public CreateFileFromImageResult(bool isSuccessful)
        {
            IsSuccessful = isSuccessful;
        }

        public bool IsSuccessful { get; }
    }

    /// <summary>
    /// The form fields the user picked, or a cancel.
    /// </summary>
    public class SelectFormFieldsResult : IDialogResult
    {
        public SelectFormFieldsResult(IEnumerable<string> selectedFields)
        {
            SelectedFields = selectedFields.ToList();
        }

        public SelectFormFieldsResult(bool isCancelled)
        {
            IsCancelled = isCancelled;
            SelectedFields = new List<string>();
        }

        public bool IsCancelled { get; }

        public IReadOnlyList<string> SelectedFields { get; }
    }
}
