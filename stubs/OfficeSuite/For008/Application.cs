/*
 * Stand-in for the maker's application, window and document bases (MSAppNS, MSAppNS.ViewModels,
 * MSAppNS.FileDialogs) and the PDF application and document bases over them (PDFCommon): the
 * members the PDF parts call. Opening a document is the editor's; the stand-in window opens none.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using MSAppNS.Cloud;
using MSAppNS.ViewModels;
using PDFCommon.ViewModels;

namespace MSAppNS
{
    public class MSApplication : Application
    {
        public static new MSApplication Current => Application.Current as MSApplication;

        public FileDialogStore LastUsedDocumentStore { get; } = new();
    }

    public class MSWindow : Window
    {
        public virtual Task OpenOrRecoverLocalFile(string fileName, bool addToRecentFiles) => Task.CompletedTask;

        public virtual Task OpenOrRecoverCloudFile(DriveFile driveFile, string password) => Task.CompletedTask;
    }
}

namespace MSAppNS.FileDialogs
{
    /// <summary>
    /// The system open dialog, starting in the given folder; the chosen folder is remembered in the store.
    /// </summary>
    public class OpenFileSelector(FileDialogStore store)
    {
        public bool TryGetFileNamesFromInitialDirectory(string filter, string directory, out string[] fileNames)
        {
            var dialog = new OpenFileDialog { Filter = filter, InitialDirectory = directory ?? store.LastDirectory, Multiselect = true };
            fileNames = dialog.ShowDialog() == true ? dialog.FileNames : Array.Empty<string>();
            if (fileNames.Length > 0)
                store.LastDirectory = System.IO.Path.GetDirectoryName(fileNames[0]);

            return fileNames.Length > 0;
        }
    }
}

namespace MSAppNS.ViewModels
{
    public class OfficeDocumentViewModel
    {
    }

    /// <summary>
    /// The main window's model; OpenPrintDialogCommand runs OpenPrintDialog when CanExecuteOpenPrint allows.
    /// </summary>
    public abstract class OfficeWindowViewModel
    {
        protected OfficeWindowViewModel()
        {
            OpenPrintDialogCommand = new Command(this);
        }

        public OfficeDocumentViewModel Document { get; protected set; }

        public ICommand OpenPrintDialogCommand { get; }

        public abstract string FileOpenExtensions();

        protected virtual bool CanExecuteOpenPrint(object source) => Document != null;

        protected virtual void OpenPrintDialog(object source)
        {
        }

        private sealed class Command(OfficeWindowViewModel owner) : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter) => owner.CanExecuteOpenPrint(parameter);

            public void Execute(object parameter)
            {
                if (CanExecute(parameter))
                    owner.OpenPrintDialog(parameter);
            }
        }
    }
}

namespace PDFCommon.ViewModels
{
    public class PdfDocumentViewModel : OfficeDocumentViewModel
    {
        public PDF.Core.Document PdfDocument { get; protected set; }
    }
}

namespace PDFCommon
{
    public class PDFApplication : MSAppNS.MSApplication
    {
        /// <summary>
        /// The PDF document open in the main window, if any.
        /// </summary>
        public static PdfDocumentViewModel ActivePdfDocumentViewModel =>
            (Current?.MainWindow?.DataContext as OfficeWindowViewModel)?.Document as PdfDocumentViewModel;
    }
}
