/*
 * Stand-in for the maker's clipboard and save-dialog helpers (MSAppNS.Utils, MSAppNS.FileDialogs):
 * the system's notice that the clipboard changed, whether it holds an image, and the save-as
 * dialog for a PDF.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;

namespace MSAppNS.Utils
{
    /// <summary>
    /// Raises OnClipboardChange whenever the system reports a new clipboard content, listening
    /// while anyone subscribes.
    /// </summary>
    public static class ClipboardMonitor
    {
        private const int WM_CLIPBOARDUPDATE = 0x031D;
        private static readonly IntPtr HWND_MESSAGE = new(-3);
        private static HwndSource listener;
        private static Action handlers;

        public static event Action OnClipboardChange
        {
            add
            {
                handlers += value;
                if (listener == null)
                {
                    listener = new HwndSource(new HwndSourceParameters(nameof(ClipboardMonitor)) { ParentWindow = HWND_MESSAGE });
                    listener.AddHook(WndProc);
                    AddClipboardFormatListener(listener.Handle);
                }
            }
            remove
            {
                handlers -= value;
                if (handlers == null && listener != null)
                {
                    RemoveClipboardFormatListener(listener.Handle);
                    listener.Dispose();
                    listener = null;
                }
            }
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_CLIPBOARDUPDATE)
                handlers?.Invoke();

            return IntPtr.Zero;
        }

        [DllImport("user32.dll")]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern bool RemoveClipboardFormatListener(IntPtr hwnd);
    }

    public static class ClipboardUtils
    {
        /// <summary>
        /// False also while another program holds the clipboard.
        /// </summary>
        public static bool ContainsImage()
        {
            try
            {
                return Clipboard.ContainsImage();
            }
            catch (ExternalException)
            {
                return false;
            }
        }
    }
}

namespace MSAppNS.FileDialogs
{
    /// <summary>
    /// The system save dialog for a PDF, suggesting the forced name when there is one.
    /// </summary>
    public class SaveAsFileSelector
    {
        public string ForcedFileName { get; set; }

        public bool TryGetFileName(out string fileName, out string type, out string extension)
        {
            var dialog = new SaveFileDialog { FileName = ForcedFileName ?? string.Empty, Filter = "PDF (*.pdf)|*.pdf", DefaultExt = ".pdf" };
            var chosen = dialog.ShowDialog() == true;
            fileName = chosen ? dialog.FileName : null;
            type = chosen ? "PDF" : null;
            extension = chosen ? System.IO.Path.GetExtension(dialog.FileName) : null;
            return chosen;
        }
    }
}
