/*
 * Where a web offer card may show, and the manager that builds the card for a place.
 */
using PDFEditorApp.ViewModels;

namespace PDFEditorApp.Utils
{
    [Flags]
    public enum WebCardLocation
    {
        None = 0,
        HomeScreen = 1,
        SidePanel = 2,
        All = HomeScreen | SidePanel,
    }

    public interface IWebCartManager
    {
        event EventHandler CartChanged;

        /// <summary>
        /// The card for the place, or null when none is to show there.
        /// </summary>
        WebCartViewModel GetCard(string background, WebCardLocation location);
    }

    /// <summary>
    /// A message a web card sent, with the place that hosts the card.
    /// </summary>
    public class PDFExtraWebViewEventArgs : EventArgs
    {
        public PDFExtraWebViewEventArgs(string message, string host)
        {
            Message = message;
            Host = host;
        }

        public string Message { get; }

        public string Host { get; }
    }
}
