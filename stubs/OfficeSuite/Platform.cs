/*
 * Stand-in for the maker's platform helpers the editor app names (MSAppNS, MSAppNS.FileSystemIO,
 * MSAppNS.Utils, PDF.Controls): the local file system, side bars, the comments pane (its comments,
 * and the one picked or just added), and opening an address in the browser.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using PDF.Controls.Annotations;

namespace MSAppNS
{
    /// <summary>
    /// A pane shown beside the document.
    /// </summary>
    public class SideBarBase : ContentControl
    {
    }
}

namespace MSAppNS.FileSystemIO
{
    public interface IFileSystem
    {
        string DefaultExtension { get; }
    }

    public class LocalFileSystem : IFileSystem
    {
        public string DefaultExtension => ".pdf";
    }

    public static class PathExtensions
    {
        public static string GetDirectory(this string path) => System.IO.Path.GetDirectoryName(path);
    }
}

namespace MSAppNS.Utils
{
    public static class UriUtils
    {
        /// <summary>
        /// Opens the address in the user's browser; a failure is ignored.
        /// </summary>
        public static void OpenSafe(string uri)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = uri, UseShellExecute = true });
            }
            catch (Exception)
            {
            }
        }
    }
}

namespace PDF.Controls
{
    /// <summary>
    /// The comments pane: the document's comments and the active one, the comment picked in the
    /// list or just added.
    /// </summary>
    public class CommentsView : Prism.Mvvm.BindableBase
    {
        private MarkupAnnotationView activeAnnotationView;

        public ObservableCollection<MarkupAnnotationView> Comments { get; } = new();

        public MarkupAnnotationView ActiveAnnotationView
        {
            get => activeAnnotationView;
            set => SetProperty(ref activeAnnotationView, value);
        }

        /// <summary>
        /// The text of the comment AddCommand adds.
        /// </summary>
        public string NewComment { get; set; }

        public ICommand AddCommand => new Prism.Commands.DelegateCommand(() =>
        {
            var comment = new MarkupAnnotationView { AnnotationContents = NewComment, IsNewAnnotation = true };
            Comments.Add(comment);
            ActiveAnnotationView = comment;
        });
    }
}
