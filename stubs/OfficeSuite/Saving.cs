/*
 * Stand-in for the maker's and the PDF layer's saving helpers (MSAppNS.Utils, PDFCommon,
 * QuareFen.Windows): the save dialog, the clipboard, and saving the open document under a name the
 * user picks. The engine writes no PDF: saving copies the document's file as it is.
 */
using System.IO;
using System.Windows;
using Microsoft.Win32;
using MSAppNS;
using MSAppNS.FileSystemIO;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.ViewModels;
using OfficeSuite.MSConnect.FileTransfer;
using QuareFen.MSConnect;

namespace PDF.Core
{
    public interface IDocument
    {
    }

    public partial class Document : IDocument
    {
    }
}

namespace QuareFen.Windows
{
    /// <summary>
    /// The system's save dialog.
    /// </summary>
    public class GenericFileDialog : IDisposable
    {
        public bool TryGetSaveFileName(string fileName, string directory, string filter, out string path)
        {
            var dialog = new SaveFileDialog { FileName = fileName, InitialDirectory = directory, Filter = filter };
            path = dialog.ShowDialog() == true ? dialog.FileName : null;
            return path != null;
        }

        public void Dispose()
        {
        }
    }
}

namespace MSAppNS
{
    public enum SaveMode
    {
        LocalSave,
        LocalSaveAsNewFilename,
    }
}

namespace MSAppNS.Utils
{
    public static class ClipboardSafe
    {
        /// <summary>
        /// Puts the text on the clipboard; a clipboard held by another program leaves it as it was.
        /// </summary>
        public static void SetText(string text)
        {
            try
            {
                Clipboard.SetText(text ?? string.Empty);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
            }
        }
    }

    /// <summary>
    /// Saves the main window's document to a local file the user picks.
    /// </summary>
    public class FileSaver(MSWindow window, IHttpFileTransfer fileTransfer, IMSConnectService msConnectService,
        IRecentFoldersStorage recentFoldersStorage, IFileSystem fileSystem)
    {
        public Task GetLocalSaveTask(string saveAsFilename)
        {
            var file = ((window.DataContext as OfficeWindowViewModel)?.Document)?.CurrentFile;
            if (file == null)
                return Task.CompletedTask;

            using var dialog = new QuareFen.Windows.GenericFileDialog();
            if (dialog.TryGetSaveFileName((saveAsFilename ?? Path.GetFileNameWithoutExtension(file.FileName)) + fileSystem.DefaultExtension,
                    file.FileName.GetDirectory(), PDFCommon.StringConstants.FileFilters, out var path))
                return PDFCommon.SaveTo.CopyAsync(file.FileName, path, recentFoldersStorage);

            return Task.CompletedTask;
        }
    }
}

namespace PDFCommon
{
    public static class StringConstants
    {
        public const string FileFilters = "PDF (*.pdf)|*.pdf";
    }

    internal static class SaveTo
    {
        public static async Task CopyAsync(string source, string target, IRecentFoldersStorage recentFoldersStorage)
        {
            if (!string.Equals(Path.GetFullPath(source), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
            {
                await using var input = File.OpenRead(source);
                await using var output = File.Create(target);
                await input.CopyToAsync(output);
            }

            (recentFoldersStorage as RecentFoldersStorage)?.Add(Path.GetDirectoryName(target));
        }
    }

    /// <summary>
    /// What a save as asks for: the documents, the suggested name and folder, and how to save.
    /// </summary>
    public class PDFEnginesFileManagerViewModel(List<PDF.Core.IDocument> documents, string fileName, string directory, IFileSystem fileSystem, string filters)
    {
        public string FileName { get; } = fileName;

        public string Directory { get; } = directory;

        public string Filters { get; } = filters;

        public SaveMode SaveMode { get; set; }

        public IHttpFileTransfer FileTransfer { get; set; }

        public IRecentFoldersStorage RecentFoldersStorage { get; set; }

        public IMSConnectService TransferTaskUpdate { get; set; }

        public QuareFen.Windows.GenericFileDialog GenericFileDialog { get; set; }
    }

    /// <summary>
    /// Saves a compressed copy of the document under a name the user picks; false when the user
    /// cancels. The engine does not shrink the file here.
    /// </summary>
    public class CompressPdfUploadManger(Window window, IHttpFileTransfer fileTransfer, IRecentFoldersStorage recentFoldersStorage, IFileSystem fileSystem)
    {
        public async Task<bool> GetSaveToLocalTask(PDFEnginesFileManagerViewModel saveAs, PDF.Core.Document document, OfficeFile currentFile)
        {
            var dialog = saveAs.GenericFileDialog ?? new QuareFen.Windows.GenericFileDialog();
            if (!dialog.TryGetSaveFileName(saveAs.FileName, saveAs.Directory, saveAs.Filters, out var path))
                return false;

            await SaveTo.CopyAsync(currentFile.FileName, path, recentFoldersStorage);
            return true;
        }
    }
}
