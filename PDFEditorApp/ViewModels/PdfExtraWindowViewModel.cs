/*
 * Backs the PDF editor's main window on top of the base window view model, adding
 * document-creation commands, ribbon and tab state, pane collapse state, a side-panel web cart,
 * and print and save-as hooks. The constructor stores its services and builds the cart view model.
 * It then subscribes to cart changes, window-shown events, tab-selection messages and clipboard
 * changes, and wraps most creation commands in PremiumFeatureCommand. Pane collapse flags are read
 * from SettingsHelper once and written back only when a setter changes them. Printing is enabled
 * only while an active PDF document exists and print permission can be granted, and it is
 * re-queried when the document property changes. A small print dialog view model follows the
 * window model.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using QuareFen.MSConnect;
using QuareFen.Windows;
using OfficeSuite.MSConnect.FileTransfer;
using PDF.Controls;
using PDFCommon;
using PDFCommon.PubSubEvents;
using PDFCommon.Utils;
using PDFCommon.ViewModels;
using PDFEditorApp.Dialogs;
using MSAppNS;
using MSAppNS.Banderols.UI;
using MSAppNS.Commands;
using MSAppNS.FileDialogs;
using MSAppNS.FileSystemIO;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.Utils;
using MSAppNS.ViewModels;
using MSAppNS.Windows;
using Pdf.Localization.Resources;
using PDFEditorApp.Utils;
using Prism.Commands;
using Prism.Events;
using PDFEditorApp.Views.Ribbon.Tabs;
using PDFEditorApp.PubSubEvents;
using QuareFen.Localization.Resources;
using PDFEditorApp.WIAScanners;
using MSAppNS.Utils.Threading;
using DelegateCommand = Prism.Commands.DelegateCommand;

namespace PDFEditorApp.ViewModels
{
    public partial class PdfExtraWindowViewModel : PdfWindowViewModel
    {
        private bool isOrganizePagesVisible;
        private IEventAggregator messenger;
        private WebCartViewModel webCart;
        private bool isRightPaneCollapsed;
        private bool isLeftPaneCollapsed;

        private readonly IWebCartManager cartManager;
        private readonly IMSConnectService msConnectService;
        private readonly IPdfEditorDialogService pdfEditorDialogService;
        private readonly IBanderolsViewModel banderolsViewModel;
        private readonly IRecentFoldersStorage recentFoldersStorage;
        private readonly Func<IDataShareService> dataShareService;
        readonly IFileSystem fileSystem;

        /// <summary>
        /// Background argument passed to GetCard every time the cart view model is rebuilt.
        /// </summary>
        const string webCartBackground = "fafafa";

        /// <summary>
        /// Held apart from the wrapped public command so ClipboardContentChanged can call
        /// RaiseCanExecuteChanged on the inner DelegateCommand, which the PremiumFeatureCommand
        /// wrapper does not expose.
        /// </summary>
        private DelegateCommand createFromClipboardCommand;

        public PdfExtraWindowViewModel(
            IWindowViewModelParams windowViewModelParams,
            IWebCartManager cartManager,
            IHttpFileTransfer fileTransfer,
            IMSConnectService msConnectService,
            IPdfEditorDialogService pdfEditorDialogService,
            IBanderolsViewModel banderolsViewModel,
            IRecentFoldersStorage recentFoldersStorage,
            Func<IDataShareService> dataShareService,
            IFileSystem fileSystem,
            IWindowEvents windowEvents
            ) : base(windowViewModelParams)
        {
            messenger = windowViewModelParams.Messenger;
            this.cartManager = cartManager;
            this.msConnectService = msConnectService;
            this.pdfEditorDialogService = pdfEditorDialogService;
            this.banderolsViewModel = banderolsViewModel;
            this.recentFoldersStorage = recentFoldersStorage;
            this.dataShareService = dataShareService;
            this.fileSystem = fileSystem;
            // Built once here so WebCart is set before any CartChanged fires; the handler below
            // replaces the whole cart view model on each change rather than updating it.
            InitWebCard();

            this.cartManager.CartChanged += (_, _) => InitWebCard();

            // Written to the backing fields directly, bypassing the setters, so loading the saved
            // state does not write it straight back to settings.
            isRightPaneCollapsed = SettingsHelper.IsRightPaneCollapsed;
            isLeftPaneCollapsed = SettingsHelper.IsLeftPaneCollapsed;

            windowEvents.Shown += OnWindowShown;

            // Each TabSelectedEvent sets both fields, so SetInitialTabId later returns to the last
            // tab requested through the messenger, not to one the user picked in the ribbon.
            messenger.GetEvent<TabSelectedEvent>().Subscribe(tabId =>
            {
                initialTabId = tabId;
                SelectedTabId = tabId;
            });

            CreateFromScannerCommand = new PremiumFeatureCommand(new DelegateCommand(CreateFromScanner), "Create From Scanner");
            CreateFromImageCommand = new PremiumFeatureCommand(new DelegateCommand(CreateFromImage), "Create From Image");
            CreatetWithBlankPageCommand = new PremiumFeatureCommand(new DelegateCommand(CreateWithBlankPage), "Create Blank Document");
            CombineFilesCommand = new DelegateCommand(CombineFiles);
            // Enabled only while the clipboard holds an image; ClipboardContentChanged re-queries
            // this on each clipboard change.
            createFromClipboardCommand = new DelegateCommand(CreateFromClipboard, CanCreateFromClipboard);
            CreateFromClipboardCommand = new PremiumFeatureCommand(createFromClipboardCommand, "Create From Clipboard");
            CreateFromOfficeDocumentCommand = new PremiumFeatureCommand(new DelegateCommand(CreateFromOfficeDocument), "Convert Documents To Pdf");
            // Compression goes through the routed PDF command, targeted at the main window so the
            // command reaches its handler there.
            SaveAndCompressCommand = new PremiumFeatureCommand(new DelegateCommand(() => PDFCommands.CompressAndSaveAs.Execute(null, PDFApplication.MainWindow)), "Compress");

            ClipboardMonitor.OnClipboardChange += ClipboardContentChanged;
        }

        private void OnWindowShown(object sender, ShownWindowEventsArgs e)
        {
            if (e.Key == WindowKeys.MainWindow)
            {
                // ApplicationIdle priority makes the delegate run only after pending layout and
                // render work has been processed.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //We need to show the ribbon after the window appears or else we get a layout bug
                    ShowRibbon = true;
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
        }

        public WebCartViewModel WebCart
        {
            get => webCart;
            private set => SetProperty(ref webCart, value);
        }

        public ICommand CreateFromScannerCommand { get; }

        public ICommand CreateFromImageCommand { get; }

        public ICommand CreateFromClipboardCommand { get; }

        public ICommand CreatetWithBlankPageCommand { get; }

        public ICommand CombineFilesCommand { get; }

        public ICommand CreateFromOfficeDocumentCommand { get; }

        public ICommand SaveAndCompressCommand { get; }

        bool showRibbon;
        public bool ShowRibbon
        {
            get => showRibbon;
            set => SetProperty(ref showRibbon, value);
        }

        /// <summary>
        /// Starts at Home, so SetInitialTabId selects Home until a TabSelectedEvent arrives.
        /// </summary>
        PdfExtraTab initialTabId = PdfExtraTab.Home;
        PdfExtraTab selectedTabId = PdfExtraTab.Home;
        public PdfExtraTab SelectedTabId
        {
            get => selectedTabId;
            set => SetProperty(ref selectedTabId, value);
        }

        /// <summary>
        /// A new command is created on every read of this property.
        /// </summary>
        public ICommand SetInitialTabId => new DelegateCommand(() => SelectedTabId = initialTabId);

        public override string FileOpenExtensions() =>
            SharedStrings.OpenFileDialogFilterPDF + "|" +
            IncludePdfInAllSupportedFormats(PdfStrings.CreatePdfSupportedExtensions);

        /// <summary>
        /// Splits the filter into description and pattern pairs and prepends "*.pdf;" to the first
        /// pattern. For example "Supported| *.docx;*.jpg" becomes "Supported|*.pdf;*.docx;*.jpg",
        /// the leading space being trimmed. A string without "|" is returned unchanged.
        /// </summary>
        private static string IncludePdfInAllSupportedFormats(string fileFilter)
        {
            string[] parts = fileFilter.Split('|');
            if (parts.Length < 2)
                return fileFilter;

            parts[1] = "*.pdf;" + parts[1].TrimStart();
            return string.Join("|", parts);
        }

        protected override OfficeDocumentViewModel CreateDocumentViewModel(DocumentViewModelDependencies dependencies)
        {
            // PrompSaveAs casts Document to PdfExtraDocumentViewModel, so it depends on this
            // factory producing that type.
            return new PdfExtraDocumentViewModel(dependencies, pdfEditorDialogService, banderolsViewModel, dataShareService);
        }

        public ICommand OpenLicenseExpiredCommand => new DelegateCommand(OpenLicenseExpired);

        public bool IsOrganizePagesVisible
        {
            get => isOrganizePagesVisible;
            set => SetProperty(ref isOrganizePagesVisible, value);
        }

        public bool IsLeftPaneCollapsed
        {
            get => isLeftPaneCollapsed;
            set
            {
                // SetProperty returns true only when the value actually changes, so the settings
                // write is skipped for repeated identical assignments.
                if (SetProperty(ref isLeftPaneCollapsed, value))
                {
                    SettingsHelper.IsLeftPaneCollapsed = value;
                }
            }
        }

        public bool IsRightPaneCollapsed
        {
            get => isRightPaneCollapsed;
            set
            {
                if (SetProperty(ref isRightPaneCollapsed, value))
                {
                    SettingsHelper.IsRightPaneCollapsed = value;
                }
            }
        }

        private void OpenLicenseExpired()
        {
            new PdfEditorDialogService().ShowPDFWpfSubscriptionExpiredDialog().Forget(logger);
        }

        void InitWebCard()
        {
            WebCart = cartManager.GetCard(webCartBackground, WebCardLocation.SidePanel);
        }

        protected override bool PrompSaveAs(out string fileName, out string type, out string extension)
        {
            // Direct cast: throws if the active document is not a PdfExtraDocumentViewModel.
            var document = (PdfExtraDocumentViewModel)base.Document;

            // When redactions are present and are to be applied, the suggested name gets a suffix,
            // so "report.pdf" yields "report_redacted"; otherwise null leaves the selector's own
            // default name.
            var forcedFilename = document.HasRedactAnnotations && document.ShouldApplyRedact
                ? Path.GetFileNameWithoutExtension(document.CurrentFile.FileName) + "_redacted"
                : null;

            var fileSelector = new SaveAsFileSelector() { ForcedFileName = forcedFilename };
            if (fileSelector.TryGetFileName(out fileName, out type, out extension))
            {
                // The rate-us processor counts a save only after the user confirms a file name; a
                // cancelled dialog returns false without counting.
                CommonServiceLocator.ServiceLocator.Current.GetInstance<Utils.RateUsProcessor>().ProcessSaveDocument();
                return true;
            }
            return false;
        }

        private async void CombineFiles()
        {
            var provider = new CombineFilesProvider();
            // Tells the combine flow that it was started from the file menu.
            bool fromFileMenu = true;
            await provider.Provide(fromFileMenu);
        }

        bool CanCreateFromClipboard() => ClipboardUtils.ContainsImage();

        private void ClipboardContentChanged()
        {
            createFromClipboardCommand.RaiseCanExecuteChanged();
        }

        private void CreateFromScanner()
        {
            Scan.ScanPages("file_menu", fileSystem);
        }

        /// <summary>
        /// Null when no document is active or the active one is not a PdfDocumentViewModel.
        /// </summary>
        PDF.Core.Document PdfDocument => ActivePdfDocumentViewModel?.PdfDocument;

        public PdfDocumentViewModel ActivePdfDocumentViewModel => Document as PdfDocumentViewModel;

        protected override bool CanExecuteOpenPrint(object source)
        {
            // Can-execute only checks that the permission could be obtained; OpenPrintDialog
            // enforces it with EnsurePermissions and returns without opening when that fails.
            bool canPrint = PdfDocument != null && PasswordUtils.CanHavePermissions(Permissions.Print);

            return canPrint && base.CanExecuteOpenPrint(source);
        }

        protected override void OpenPrintDialog(object source)
        {
            if (!PasswordUtils.EnsurePermissions(Permissions.Print))
                return;

            // Read mode is closed through the aggregator before the base print dialog opens.
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<ReadModeClosedEvent>().Publish();

            base.OpenPrintDialog(source);
        }

        protected override void OnDocumentPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnDocumentPropertyChanged(e);

            // CanExecuteOpenPrint depends on PdfDocument, so the print command's enabled state is
            // re-evaluated whenever that property changes.
            if (e.PropertyName == nameof(PdfDocument))
            {
                openPrintDialogCommand.RaiseCanExecuteChanged();
            }
        }
    }

    class PdfPrintDialogViewModel : PrintDialogViewModelBase
    {
        public PdfPrintDialogViewModel(Func<FileMenuPrintViewModel> printViewModelFactory) : base(printViewModelFactory)
        {

        }

        /// <summary>
        /// Returns null rather than a task when FileMenuPrintVM is null.
        /// </summary>
        public Task PrintDocument()
        {
            return FileMenuPrintVM?.PrintTheDocument();
        }
    }
}
