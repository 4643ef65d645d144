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

namespace MSAppNS
{
    public class MSApplication : Application
    {
        public static new MSApplication Current => Application.Current as MSApplication;

        public static string ApplicationName => QuareFen.Localization.Resources.PdfEditorStrings.ApplicationName;

        public static MSApplication CurrentMSApp => Current;

        public LockedFeatures.ILockedFeatureDialogService LockedFeaturesDialogService =>
            CommonServiceLocator.ServiceLocator.Current.GetInstance<LockedFeatures.ILockedFeatureDialogService>();

        public FileDialogStore LastUsedDocumentStore { get; } = new();

        public Controls.Dialogs.TipOfTheDay.TipsOfTheDay TipsOfTheDay { get; } = new();

        public OfficeWindowViewModel WindowViewModel => MainWindow?.DataContext as OfficeWindowViewModel;

        public static string GetString(string key) => Current?.TryFindResource(key) as string ?? key;
    }

    public enum MSMessageBoxButton
    {
        OCButtons,
    }

    public enum MSMessageBoxImage
    {
        Warning,
    }

    public enum MSMessageBoxResult
    {
        OC,
        Cancel,
    }

    /// <summary>
    /// The suite's message box over the system one: OK/Cancel answers OC or Cancel.
    /// </summary>
    public static class MSMessageBox
    {
        public static MSMessageBoxResult Show(string text, string caption, MSMessageBoxButton button = MSMessageBoxButton.OCButtons, MSMessageBoxImage image = MSMessageBoxImage.Warning) =>
            MessageBox.Show(text, caption, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK ? MSMessageBoxResult.OC : MSMessageBoxResult.Cancel;
    }

    public static class WindowActivator
    {
        /// <summary>
        /// Whether a window of the app holds the file; that window is given.
        /// </summary>
        public static bool IsFileAlreadyOpened(FileSystemInteractions.XmlSerialization.LocalFileKey key, IRecoveryFilesManager recoveryFilesManager, out Window window)
        {
            window = Application.Current?.Windows.OfType<PDFCommon.PDFMainWindow>().FirstOrDefault(w =>
                w.WindowViewModel?.Document is PDFCommon.PdfDocumentViewModel { CurrentFile: { } file }
                && string.Equals(System.IO.Path.GetFullPath(file.FileName), System.IO.Path.GetFullPath(key.FilePath), StringComparison.OrdinalIgnoreCase));
            return window != null;
        }
    }

    public class MSWindow : Window
    {
        public virtual Task OpenOrRecoverLocalFile(string fileName, bool addToRecentFiles) => Task.CompletedTask;

        public virtual Task OpenOrRecoverCloudFile(DriveFile driveFile, string password) => Task.CompletedTask;

        public virtual Task OpenOrRecoverSharedLink(SharedFile sharedFile) => Task.CompletedTask;
    }
}

namespace MSAppNS.FileSystemInteractions.XmlSerialization
{
    public sealed record LocalFileKey(string FilePath);
}

namespace MSAppNS.FileDialogs
{
    /// <summary>
    /// The system open dialog, starting in the given folder; the chosen folder is remembered in the store.
    /// </summary>
    public class OpenFileSelector(FileDialogStore store)
    {
        public bool TryGetFileName(string filter, out string fileName)
        {
            var dialog = new OpenFileDialog { Filter = filter, InitialDirectory = store?.LastDirectory };
            fileName = dialog.ShowDialog() == true ? dialog.FileName : null;
            if (fileName != null && store != null)
                store.LastDirectory = System.IO.Path.GetDirectoryName(fileName);

            return fileName != null;
        }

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
    public class OfficeDocumentViewModel : Prism.Mvvm.BindableBase
    {
        private OfficeFile currentFile;

        public OfficeFile CurrentFile
        {
            get => currentFile;
            protected set => SetProperty(ref currentFile, value);
        }
    }

    /// <summary>
    /// The main window's model; OpenPrintDialogCommand runs OpenPrintDialog when CanExecuteOpenPrint allows.
    /// </summary>
    public abstract class OfficeWindowViewModel : Prism.Mvvm.BindableBase
    {
        protected readonly Prism.Commands.DelegateCommand<object> openPrintDialogCommand;

        protected OfficeWindowViewModel()
        {
            openPrintDialogCommand = new(source =>
            {
                if (CanExecuteOpenPrint(source))
                    OpenPrintDialog(source);
            }, CanExecuteOpenPrint);
        }

        private OfficeDocumentViewModel document;

        public OfficeDocumentViewModel Document
        {
            get => document;
            protected set => SetProperty(ref document, value);
        }

        public ICommand OpenPrintDialogCommand => openPrintDialogCommand;

        public abstract string FileOpenExtensions();

        protected virtual bool CanExecuteOpenPrint(object source) => Document != null;

        protected virtual void OpenPrintDialog(object source)
        {
        }
    }
}

namespace PDFCommon
{
    public class PDFApplication : MSAppNS.MSApplication
    {
        public static new PDFMainWindow MainWindow => Current?.MainWindow as PDFMainWindow;

        public static PdfWindowViewModel WindowViewModel => MainWindow?.WindowViewModel;

        /// <summary>
        /// The engine's folders and logging, set by the app at start.
        /// </summary>
        public static new PDF.Controls.Environment Environment { get; set; }

        public static HashSet<string> SupportedImageFormats { get; } =
            new(StringComparer.OrdinalIgnoreCase) { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff" };

        /// <summary>
        /// Logs the failure and, unless told to stay quiet, tells the user.
        /// </summary>
        public static void HandleError(Exception exception, bool silent = false)
        {
            CommonServiceLocator.ServiceLocator.Current.GetInstance<QuareFen.Core.Contracts.Interfaces.ILogger>().LogError(exception);
            if (!silent)
                MessageBox.Show(exception.Message, ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// The PDF document open in the main window, if any.
        /// </summary>
        public static PdfDocumentViewModel ActivePdfDocumentViewModel =>
            (MSAppNS.MSApplication.Current?.MainWindow?.DataContext as OfficeWindowViewModel)?.Document as PdfDocumentViewModel;
    }
}
