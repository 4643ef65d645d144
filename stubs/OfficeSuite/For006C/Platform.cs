/*
 * Stand-in for the maker's platform helpers the editor app names (MSAppNS, MSAppNS.FileSystemIO,
 * MSAppNS.Utils, PDF.Controls): the local file system, side bars, the comments pane, and opening
 * an address in the browser.
 */
using System.Windows.Controls;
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
    /// The comments pane: the annotation picked in it.
    /// </summary>
    public class CommentsView
    {
        public MarkupAnnotationView ActiveAnnotationView { get; set; }
    }
}
