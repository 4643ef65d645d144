/*
 * Stand-in for the PDF engine layer the editor app drives (PDF.Core, PDF.Controls,
 * PDF.Controls.Collections): the document view and its interaction modes, pages and their text,
 * the page-by-page text operations, text blocks and redaction marks. It renders nothing; what is
 * set on an object is kept, and a view with no document finds no page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PDF.Controls.Annotations;
using PDF.Controls.Collections;
using PDF.Core;

namespace PDF.Core
{
    public enum TextAlign
    {
        Left,
        Center,
        Right,
    }

    public readonly record struct Rgb(byte R, byte G, byte B);

    public class RichTextStyle
    {
        public double FontSize { get; set; }

        public Rgb Color { get; set; }

        public string FontFamily { get; set; }
    }

    /// <summary>
    /// A redaction mark: what covers the area once applied, and the text written over it.
    /// </summary>
    public class RedactAnnotation
    {
        public Rgb? Color { get; private set; }

        public byte StrokeOpacity { get; set; } = 255;

        public Rgb InteriorColor { get; set; }

        public Rgb? HighlightColor { get; set; }

        public double BorderWidth { get; set; }

        public string OverlayText { get; set; }

        public bool Repeat { get; set; }

        public TextAlign Justification { get; set; }

        public RichTextStyle DefaultStyle { get; private set; }

        public void SetColor(byte r, byte g, byte b) => Color = new Rgb(r, g, b);

        public void SetDefaultStyle(RichTextStyle style) => DefaultStyle = style;
    }

    public partial class Dictionary
    {
        public int Size => names.Count;
    }

    public partial class Document
    {
        private readonly Stack<int> states = new();

        public int CurrentStateId { get; private set; }

        public int PageCount { get; set; }

        /// <summary>
        /// The annotations added to the document's pages.
        /// </summary>
        public List<object> Annotations { get; } = new();

        /// <summary>
        /// Marks a new state of the document, which RollBackState can return to.
        /// </summary>
        public int PushState()
        {
            states.Push(CurrentStateId);
            return ++CurrentStateId;
        }

        public void RollBackState(int id)
        {
            while (CurrentStateId > id && states.Count > 0)
                CurrentStateId = states.Pop();
        }
    }
}

namespace PDF.Controls
{
    public enum DocumentViewInteractionMode
    {
        View,
        Selection,
        Edit,
        AddText,
        Forms,
        MoveCropAreaToolbar,
    }

    public static class DocumentViewInteractionModeExtensions
    {
        public static bool IsEdit(this DocumentViewInteractionMode mode) => mode is DocumentViewInteractionMode.Edit or DocumentViewInteractionMode.AddText;

        public static bool IsView(this DocumentViewInteractionMode mode) => mode is DocumentViewInteractionMode.View or DocumentViewInteractionMode.Selection;
    }

    public enum TextHitTestResult
    {
        None,
        Text,
    }

    public class LinkClickEventArgs(string uri) : EventArgs
    {
        public string Uri { get; } = uri;
    }

    /// <summary>
    /// A page of a document; its text and the data stored with it by owner key.
    /// </summary>
    public class Page(int id)
    {
        private readonly Dictionary<string, object> pieceInfo = new();

        public int Id { get; } = id;

        public PageRichText Text { get; } = new();

        public PageRichText GetText() => Text;

        public object GetPieceInfoData(string owner) => pieceInfo.GetValueOrDefault(owner);

        public void ReleaseLayout()
        {
        }
    }

    public class PageRichText
    {
        public HashSet<string> PaginationArtifacts { get; } = new();

        public bool ContainsPaginationArtifacts(string subtype) => PaginationArtifacts.Contains(subtype);
    }

    /// <summary>
    /// A document laid out page by page.
    /// </summary>
    public class PagedDocument(Document document, PagesCollection pages)
    {
        public PagesCollection Pages { get; } = pages;
    }

    public enum ProcessPageResult
    {
        NotFound,
        Continue,
        SuccessTermination,
    }

    /// <summary>
    /// A text operation over the pages from startPage to endPage, each processed in turn.
    /// </summary>
    public abstract class TextOperation(PagesCollection pages, int startPage, int endPage, IProgress<float> progress, CancellationToken cancellationToken)
    {
        protected PagesCollection Pages { get; } = pages;

        protected TaskCompletionSource<ProcessPageResult> TaskCompletionSource { get; private set; }

        protected abstract void ProcessText(Page page);
    }

    public class TextBlockEditor : Control
    {
        public TextAlign TextAlign { get; set; }

        public RichTextStyle Style { get; init; }

        public string Text { get; set; } = string.Empty;

        public void Paste()
        {
            if (Clipboard.ContainsText())
                Text += Clipboard.GetText();
        }
    }

    public class PageEditorView(Page page) : Panel
    {
        public IEnumerable<T> ChildrenOfType<T>() => Children.OfType<T>();
    }

    public class ActiveEditorTooltip
    {
        public string TooltipText { get; set; }

        public Point Position { get; private set; }

        public void UpdatePosition(MouseEventArgs e) => Position = e.GetPosition(null);
    }

    /// <summary>
    /// What a click or drag on the page does in the current mode.
    /// </summary>
    public interface ITouchHandler
    {
    }

    public class InsertRedactAnnotationHandler(DocumentView view, Action<Document, RedactAnnotation> configure, bool showTooltip) : ITouchHandler
    {
        public string TooltipText => showTooltip ? Pdf.Localization.Resources.PdfStrings.SelectAreaForRedactionTooltip : null;
    }

    /// <summary>
    /// The view of a document's pages the user works in.
    /// </summary>
    public class DocumentView : Control
    {
        private readonly List<PageEditorView> pageViews = new();

        public event EventHandler HighlightSelectionChanged;

        /// <summary>
        /// A link of the page clicked; nothing is rendered here, so no link is clicked.
        /// </summary>
        public event EventHandler<LinkClickEventArgs> LinkClick;

        public Document Document { get; set; }

        public DocumentViewInteractionMode InteractionMode { get; set; }

        public bool HasSelection { get; private set; }

        public bool HasOperationInProgress { get; private set; }

        public bool IdentifyURIs { get; set; } = true;

        public Control ActiveEditor { get; private set; }

        public bool GetPageByPoint(Point point, out int pageIndex)
        {
            pageIndex = pageViews.Count > 0 && point.Y >= 0 ? Math.Min((int)(point.Y / Math.Max(ActualHeight / pageViews.Count, 1)), pageViews.Count - 1) : -1;
            return pageIndex >= 0;
        }

        public PageEditorView GetPageEditorView(int pageIndex) => pageViews[pageIndex];

        public TextHitTestResult TextHitTest(MouseEventArgs e) => TextHitTestResult.None;

        public Control InsertTextBlock(Point point, RichTextStyle style) => ActiveEditor = new TextBlockEditor { Style = style };

        public Task InsertImageAsync(Point point, ImageSource image, double scale) => RunOperation();

        public Task InsertImageAsync(Point point, string filePath) => RunOperation();

        public void PasteLayoutBlock(Point point)
        {
        }

        /// <summary>
        /// Marks the current selection with a new annotation of the type, set up by configure.
        /// </summary>
        public Task StartSelectionOperation<T>(Color color, string author, Action<Document, T> configure) where T : new()
        {
            if (HasSelection)
            {
                var annotation = new T();
                configure(Document, annotation);
                Document?.Annotations.Add(annotation);
            }

            ClearSelection();
            return RunOperation();
        }

        public void SelectText(int pageIndex, int offset, int length)
        {
            HasSelection = length > 0;
            HighlightSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ClearSelection() => HasSelection = false;

        public void CloseActiveEditor() => ActiveEditor = null;

        private async Task RunOperation()
        {
            HasOperationInProgress = true;
            await Task.Yield();
            Document?.PushState();
            HasOperationInProgress = false;
        }
    }
}

namespace PDF.Controls.Collections
{
    public class PagesCollection(IEnumerable<PDF.Controls.Page> pages)
    {
        private readonly List<PDF.Controls.Page> pages = pages.ToList();

        /// <summary>
        /// The page's number, counted from 1, or 0 when the page is not here.
        /// </summary>
        public int GetPageNumber(int pageId) => pages.FindIndex(page => page.Id == pageId) + 1;
    }
}
