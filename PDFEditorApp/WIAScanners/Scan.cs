/*
 * Scanning pages into a new document: the first scanner the system knows scans while a progress
 * dialog shows; closing the dialog cancels the scan, and the scanned pages become a new document.
 */
using System.IO;
using System.Windows;
using System.Windows.Input;
using MSAppNS.FileSystemIO;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.WIAScanners.Dialogs;
using Prism.Commands;
using Prism.Mvvm;

namespace PDFEditorApp.WIAScanners
{
    public static class Scan
    {
        /// <summary>
        /// The resolution pages are scanned at.
        /// </summary>
        private const double Dpi = 300;

        public static void ScanPages(string source, IFileSystem fileSystem, bool fromFileMenu = true)
        {
            var device = new WIA.DeviceManager().DeviceInfos.FirstOrDefault();
            if (device == null)
            {
                MessageBox.Show(Pdf.Localization.Resources.PdfStrings.ResourceManager.GetString("NoScannerFound") ?? "No scanner was found.");
                return;
            }

            var folder = Path.Combine(Path.GetTempPath(), "PDFEditorScans", Guid.NewGuid().ToString("N"));
            var viewModel = new ScanningProgressViewModel(device, folder);
            var dialog = new ScanningProgressDialog { DataContext = viewModel };
            viewModel.Finished += (_, _) => dialog.Close();
            viewModel.Start();
            dialog.ShowDialog();

            if (viewModel.ScannedFiles.Count > 0)
            {
                new PdfEditorDialogService().ShowCreateFileFromScannerProgressDialog(
                    new CreateFileFromImageParameters(viewModel.ScannedFiles, Dpi, Dpi), null);
            }
        }
    }
}

namespace PDFEditorApp.WIAScanners.Dialogs
{
    /// <summary>
    /// Runs one scan; CancelCommand stops it. Finished is raised when the scan ends either way.
    /// </summary>
    public class ScanningProgressViewModel : BindableBase
    {
        private readonly WIA.DeviceInfo device;
        private readonly string folder;
        private readonly CancellationTokenSource cancellation = new();

        public ScanningProgressViewModel(WIA.DeviceInfo device, string folder)
        {
            this.device = device;
            this.folder = folder;
            CancelCommand = new DelegateCommand(cancellation.Cancel);
        }

        public event EventHandler Finished;

        public ICommand CancelCommand { get; }

        public IReadOnlyList<string> ScannedFiles { get; private set; } = Array.Empty<string>();

        public async void Start()
        {
            try
            {
                Directory.CreateDirectory(folder);
                ScannedFiles = await device.ScanAsync(folder, cancellation.Token);
            }
            catch (OperationCanceledException)
            {
                ScannedFiles = Array.Empty<string>();
            }

            Finished?.Invoke(this, EventArgs.Empty);
        }
    }
}
