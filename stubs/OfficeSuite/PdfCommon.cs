/*
 * Stand-in for the PDF editor layer's window, window model and document bases (PDFCommon,
 * MSAppNS.ViewModels): the main window that hosts the document view and the side bar shown (the
 * object properties one holds the comments pane), lists the files it opens among the recent ones
 * and hands its events to the app, the window model that makes and holds the open document, the
 * editor's routed commands, and the tools list the search looks through. Opening reads no file: a
 * document is an empty model under the name of the PDF the registered converter gives for the file.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MSAppNS;
using MSAppNS.FileSystemIO;
using MSAppNS.ViewModels;
using PDF.Controls;
using PDF.Core;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;

namespace MSAppNS.ViewModels
{
    public interface IWindowViewModelParams
    {
        IEventAggregator Messenger { get; }

        ILogger Logger { get; }
    }

    public sealed record WindowViewModelParams(IEventAggregator Messenger, ILogger Logger) : IWindowViewModelParams;

    public sealed record DocumentViewModelDependencies(IEventAggregator Messenger, ILogger Logger);

    /// <summary>
    /// A file open in a window, and the file system it lives in.
    /// </summary>
    public sealed record OfficeFile(string FileName, IFileSystem FileSystem);

    public class PrintDialogViewModelBase(Func<FileMenuPrintViewModel> printViewModelFactory)
    {
        public FileMenuPrintViewModel FileMenuPrintVM { get; } = printViewModelFactory();
    }
}

namespace PDFCommon
{
    public enum InsertAnnotationMode
    {
        Normal,
    }

    /// <summary>
    /// An open PDF document: the engine's document, how the user works in it, and its redactions.
    /// </summary>
    public class PdfDocumentViewModel(DocumentViewModelDependencies dependencies) : OfficeDocumentViewModel
    {
        private DocumentViewInteractionMode interactionMode;
        private bool isRedactModeActivated;
        private bool isHighlightModeActivated;
        private PDF.Core.Document pdfDocument;

        protected DocumentViewModelDependencies Dependencies { get; } = dependencies;

        public PDF.Core.Document PdfDocument
        {
            get => pdfDocument;
            protected set => SetProperty(ref pdfDocument, value);
        }

        public DocumentViewInteractionMode InteractionMode
        {
            get => interactionMode;
            set => SetProperty(ref interactionMode, value);
        }

        public bool IsRedactModeActivated
        {
            get => isRedactModeActivated;
            set => SetProperty(ref isRedactModeActivated, value);
        }

        public bool IsHighlightModeActivated
        {
            get => isHighlightModeActivated;
            set => SetProperty(ref isHighlightModeActivated, value);
        }

        public string CurrentAuthor { get; set; } = System.Environment.UserName;

        /// <summary>
        /// Whether a redaction mark has been added to the document.
        /// </summary>
        public bool HasRedactAnnotations => PdfDocument?.Annotations.OfType<RedactAnnotation>().Any() == true;

        public bool ShouldApplyRedact { get; set; }

        public void Load(PDF.Core.Document document, OfficeFile file)
        {
            CurrentFile = file;
            PdfDocument = document;
        }
    }

    public abstract class PdfWindowViewModel : OfficeWindowViewModel
    {
        protected readonly IEventAggregator messenger;
        protected readonly ILogger logger;

        protected PdfWindowViewModel(IWindowViewModelParams windowViewModelParams)
        {
            messenger = windowViewModelParams.Messenger;
            logger = windowViewModelParams.Logger;
            PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Document) && Document != null)
                    Document.PropertyChanged += (_, documentChange) => OnDocumentPropertyChanged(documentChange);
            };
        }

        public string PdfOnlyFileFilter => "PDF (*.pdf)|*.pdf";

        /// <summary>
        /// Makes the document model for the document and shows it in the window.
        /// </summary>
        public PdfDocumentViewModel Open(PDF.Core.Document document, OfficeFile file)
        {
            var documentViewModel = (PdfDocumentViewModel)CreateDocumentViewModel(new DocumentViewModelDependencies(messenger, logger));
            documentViewModel.Load(document, file);
            Document = documentViewModel;
            return documentViewModel;
        }

        protected abstract OfficeDocumentViewModel CreateDocumentViewModel(DocumentViewModelDependencies dependencies);

        protected virtual bool PrompSaveAs(out string fileName, out string type, out string extension)
        {
            fileName = type = extension = null;
            return false;
        }

        /// <summary>
        /// Saves the document under the name PrompSaveAs asks for; the engine writes no PDF, so the
        /// file is copied.
        /// </summary>
        public async Task SaveAs()
        {
            if (Document?.CurrentFile is { } file && PrompSaveAs(out var fileName, out _, out _))
                await SaveTo.CopyAsync(file.FileName, fileName, null);
        }

        protected virtual void OnDocumentPropertyChanged(PropertyChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// The editor's main window: its document view, the touch handler and side bar in use, and
    /// the document-view events the app reacts to.
    /// </summary>
    public class PDFMainWindow : MSWindow
    {
        private readonly Dictionary<string, Task> runningTasks = new();
        private readonly PdfDocumentViewModel noDocument = new(new DocumentViewModelDependencies(null, null));
        private readonly SideBarBase propertiesSideBar = new();
        private PdfDocumentViewModel hookedModel;
        protected DocumentViewInteractionMode mPreferredViewMode = DocumentViewInteractionMode.Selection;

        public PDFMainWindow()
        {
            propertiesSideBar.Content = CommentsView;
            DocumentView.HighlightSelectionChanged += DocumentView_HighlightSelectionChanged;
            DocumentView.MouseDoubleClick += PDFDocumentView_MouseDoubleClick;
            DataContextChanged += (_, _) =>
            {
                if (DataContext is INotifyPropertyChanged windowModel)
                    windowModel.PropertyChanged += (_, e) => HookModel();

                HookModel();
            };
        }

        public DocumentView DocumentView { get; } = new();

        public CommentsView CommentsView { get; } = new();

        public PdfWindowViewModel WindowViewModel => DataContext as PdfWindowViewModel;

        /// <summary>
        /// The open document's model; before a document opens, an empty one with no PDF document.
        /// </summary>
        protected PdfDocumentViewModel Model => WindowViewModel?.Document as PdfDocumentViewModel ?? noDocument;

        protected PDF.Core.Document PdfDocument => Model?.PdfDocument;

        protected ITouchHandler TouchHandler { get; private set; }

        protected ActiveEditorTooltip TooltipInfo { get; } = new();

        /// <summary>
        /// The page element being edited: the document view's active editor.
        /// </summary>
        protected Control selectedPageElementEditor => DocumentView.ActiveEditor;

        /// <summary>
        /// The edit mode the edit command enters.
        /// </summary>
        protected virtual DocumentViewInteractionMode PreferredEditMode => DocumentViewInteractionMode.Edit;

        protected SideBarBase ActiveSideBar { get; private set; }

        /// <summary>
        /// Where the active side bar shows; the window places it beside the document.
        /// </summary>
        protected ContentControl SideBarPanel { get; } = new();

        /// <summary>
        /// Opens the PDF the registered converter gives for the file, listed among the recent files
        /// when asked; nothing opens when it gives none.
        /// </summary>
        public override async Task OpenOrRecoverLocalFile(string fileName, bool addToRecentFiles)
        {
            var pdf = await CommonServiceLocator.ServiceLocator.Current.GetInstance<PDFCommon.Document.IOpenFileConverter>().ConvertAsync(fileName);
            if (pdf != null)
                WindowViewModel?.Open(new PDF.Core.Document(), new OfficeFile(pdf, new LocalFileSystem()));
            if (pdf != null && addToRecentFiles)
                MSAppNS.Controls.FileMenuWindow.ViewModels.RecentFilesViewModel.Add(fileName);
        }

        /// <summary>
        /// Copies the file under the temporary name to the temp folder and opens the copy.
        /// </summary>
        public Task OpenTemporaryFile(string filePath, string tempFileName)
        {
            var copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), tempFileName ?? System.IO.Path.GetFileName(filePath));
            System.IO.File.Copy(filePath, copy, true);
            return OpenOrRecoverLocalFile(copy, false);
        }

        /// <summary>
        /// Opens a new untitled document of one page of the given size; false when there is no
        /// window model to hold it.
        /// </summary>
        public Task<bool> CreateWithBlankPage(double width, double height)
        {
            if (WindowViewModel == null)
                return Task.FromResult(false);

            WindowViewModel.Open(new PDF.Core.Document { PageCount = 1 }, new OfficeFile("Untitled.pdf", new LocalFileSystem()));
            return Task.FromResult(true);
        }

        /// <summary>
        /// A new untitled document of the clipboard's image; fails when the clipboard holds none.
        /// </summary>
        public Task CreateFileFromClipboard()
        {
            if (!Clipboard.ContainsImage())
                throw new InvalidOperationException("The clipboard holds no image.");

            return CreateUntitled(1);
        }

        /// <summary>
        /// A new untitled document of one page per image.
        /// </summary>
        public Task CreateFileFromImages(IReadOnlyList<string> imageFiles, double horizontalDpi, double verticalDpi) => CreateUntitled(imageFiles.Count);

        /// <summary>
        /// A new untitled document of the files' pages, one document's pages after another's.
        /// </summary>
        public Task CombineFiles(IReadOnlyList<string> files) => CreateUntitled(files.Count);

        private Task CreateUntitled(int pageCount)
        {
            WindowViewModel?.Open(new PDF.Core.Document { PageCount = pageCount }, new OfficeFile("Untitled.pdf", new LocalFileSystem()));
            return Task.CompletedTask;
        }

        protected void SetTouchHandler(ITouchHandler handler) => TouchHandler = handler;

        protected void SetInteractionMode(DocumentViewInteractionMode mode, bool force)
        {
            if (Model != null && (force || Model.InteractionMode != mode))
                Model.InteractionMode = mode;

            DocumentView.InteractionMode = mode;
        }

        protected bool CanEnterEditMode() => PdfDocument != null && !DocumentView.HasOperationInProgress;

        protected bool CanFormEdit() => CanEnterEditMode() && CommonServiceLocator.ServiceLocator.Current.GetInstance<MSAppNS.AppMode.IApplicationMode>().IsEditFormsPdfSupported;

        protected bool CanInsertAnnotation(InsertAnnotationMode mode) => CanEnterEditMode();

        protected bool CanSaveAsExecute() => PdfDocument != null;

        protected virtual RichTextStyle CreateNewTextBlockStyle() => new() { FontFamily = "Arial", FontSize = 12, Color = new Rgb(0, 0, 0) };

        /// <summary>
        /// The clipboard's image, scaled down to fit the area (never up).
        /// </summary>
        protected (BitmapSource Image, double Scale) GetImageAndScale(Rect rect)
        {
            if (!Clipboard.ContainsImage())
                return (null, 1);

            var image = Clipboard.GetImage();
            var scale = rect.IsEmpty ? 1 : Math.Min(1, Math.Min(rect.Width / image.Width, rect.Height / image.Height));
            return (image, scale);
        }

        /// <summary>
        /// Keeps the task under its name until it ends; a failure goes to the error handler.
        /// </summary>
        protected void SetPdfRunningTask(Task task, string name)
        {
            runningTasks[name] = task;
            task.ContinueWith(t =>
            {
                runningTasks.Remove(name);
                if (t.IsFaulted)
                    PDFApplication.HandleError(t.Exception.InnerException);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        protected (PDF.Core.Document Document, Action Cleanup) CreateTemporaryDocument() => (new PDF.Core.Document { PageCount = PdfDocument?.PageCount ?? 0 }, () => { });

        protected async Task SaveAndReloadIfNeededAsync(Task<bool> saveTask)
        {
            if (await saveTask && Model?.CurrentFile is { } file)
                await OpenOrRecoverLocalFile(file.FileName, false);
        }

        protected void SignDocument(bool remote)
        {
        }

        protected void ShowSideBar(SideBarBase sideBar)
        {
            if (sideBar != null)
                sideBar.Visibility = Visibility.Collapsed;
        }

        protected void ShowSideBarInCorrespondingPanel(SideBarBase sideBar)
        {
            if (ActiveSideBar != null)
                ActiveSideBar.Visibility = Visibility.Collapsed;

            ActiveSideBar = sideBar;
            SideBarPanel.Content = sideBar;
            if (sideBar != null)
                sideBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The editor layer's commands, bound after the app's own so that the app's handlers answer
        /// first: the editing modes, the properties side bar and paste.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            CommandBindings.Add(new CommandBinding(PDFCommands.SwitchEditing, (_, args) => SetInteractionMode((DocumentViewInteractionMode)args.Parameter, false), (_, args) => args.CanExecute = CanEnterEditMode()));
            CommandBindings.Add(new CommandBinding(PDFCommands.FormEdit, (_, _) => SetInteractionMode(DocumentViewInteractionMode.Forms, false), (_, args) => args.CanExecute = CanFormEdit()));
            CommandBindings.Add(new CommandBinding(PDFCommands.EnterPreferredEditMode, (_, _) => SetInteractionMode(PreferredEditMode, false)));
            CommandBindings.Add(new CommandBinding(PDFCommands.ShowObjectProperties, (_, _) => ShowSideBarInCorrespondingPanel(propertiesSideBar), (_, args) => args.CanExecute = PdfDocument != null));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, (_, _) => Paste(), (_, args) => args.CanExecute = PdfDocument != null));
        }

        /// <summary>
        /// Pastes what the clipboard holds where the mouse is over the document: a picture, text,
        /// or else the page content copied in the editor.
        /// </summary>
        private void Paste()
        {
            var point = Mouse.GetPosition(DocumentView);
            if (Clipboard.ContainsImage())
                OnDocumentViewPasteImage(point, new Rect(DocumentView.RenderSize));
            else if (Clipboard.ContainsText())
                OnDocumentViewPasteText(point);
            else
                OnDocumentViewPasteAnnotation(point);
        }

        protected virtual void OnDocumentViewPasteText(Point pt)
        {
        }

        protected virtual void OnDocumentViewPasteImage(Point pt, Rect rect)
        {
        }

        protected virtual void OnDocumentViewPasteAnnotation(Point pt)
        {
        }

        protected virtual void DocumentView_HighlightSelectionChanged(object sender, EventArgs e)
        {
        }

        protected virtual void PDFDocumentView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        protected virtual void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PdfDocumentViewModel.InteractionMode))
                DocumentView.InteractionMode = Model.InteractionMode;
        }

        private void HookModel()
        {
            if (hookedModel == Model)
                return;

            if (hookedModel != null)
                hookedModel.PropertyChanged -= Model_PropertyChanged;

            hookedModel = Model;
            DocumentView.Document = hookedModel?.PdfDocument;
            CommentsView.Comments.Clear();
            CommentsView.ActiveAnnotationView = null;
            if (hookedModel != null)
                hookedModel.PropertyChanged += Model_PropertyChanged;
        }
    }

    /// <summary>
    /// The side bar that finds text to redact: it selects what it finds in the document and marks
    /// it with the configured redaction. The engine holds no page text here, so MarkCommand marks
    /// the document once for what the side bar would find.
    /// </summary>
    public class SearchRedactViewModel(Func<PdfDocumentViewModel> getDocument, Action<int, int, int> selectText,
        Action<PDF.Core.Document, RedactAnnotation> configureRedact) : Prism.Mvvm.BindableBase
    {
        protected Func<PdfDocumentViewModel> GetDocument { get; } = getDocument;

        public ICommand MarkCommand => new Prism.Commands.DelegateCommand(() => GetDocument()?.PdfDocument?.Annotations.Add(CreateRedaction()));

        public void Select(int pageIndex, int offset, int length) => selectText(pageIndex, offset, length);

        public RedactAnnotation CreateRedaction()
        {
            var annotation = new RedactAnnotation();
            configureRedact(GetDocument()?.PdfDocument, annotation);
            return annotation;
        }
    }

    /// <summary>
    /// The side bar that finds personal data to redact; it works as the search side bar does.
    /// </summary>
    public class SmartRedactViewModel(Func<PdfDocumentViewModel> getDocument, Action<int, int, int> selectText,
        Action<PDF.Core.Document, RedactAnnotation> configureRedact) : SearchRedactViewModel(getDocument, selectText, configureRedact);
}
