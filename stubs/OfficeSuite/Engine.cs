/*
 * Stand-in for the PDF engine layer (PDF, PDF.Core, PDF.Outline, PDF.Controls): documents with
 * their permissions, name dictionaries, outline items, the engine environment and the annotation
 * views the editors drive. It renders nothing; annotation views keep what is set on them.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Threading;

namespace PDF
{
    public enum LogLevel
    {
        Debug,
        Info,
        Release,
        Error,
    }
}

namespace PDF.Core
{
    public partial class Document
    {
        /// <summary>
        /// What the document's security lets the user do; an unprotected document allows all.
        /// </summary>
        public PDF.Controls.Permissions Permissions { get; init; } = PDF.Controls.Permissions.All;

        public bool HasOwnerPassword { get; init; }
    }

    public partial class Dictionary
    {
        private readonly Dictionary<string, string> names = new();

        public void SetNameValue(string key, string value) => names[key] = value;

        public bool GetNameValue(string key, out string value) => names.TryGetValue(key, out value);
    }
}

namespace PDF.Outline
{
    public class Item
    {
        public string Title { get; set; }

        public ObservableCollection<Item> Children { get; } = new();
    }
}

namespace PDF.Controls
{
    [Flags]
    public enum Permissions
    {
        None = 0,
        Print = 1,
        CreateSignature = 2,
        PrintAndCreateSignature = Print | CreateSignature,
        All = PrintAndCreateSignature,
    }

    /// <summary>
    /// Folders and logging the engine uses; the app supplies them in a subclass.
    /// </summary>
    public abstract class Environment(Dispatcher dispatcher, int xObjectCacheSize, string productName, bool registeringPrism)
    {
        public int XObjectCacheSize { get; } = xObjectCacheSize;

        public abstract string TesseractDir { get; }

        public abstract string CacheDir { get; }

        public abstract string UserCacheDir { get; }

        public abstract void Log(LogLevel level, string message);
    }
}

namespace PDF.Controls.Annotations
{
    public class MarkupAnnotationView : System.Windows.FrameworkElement
    {
        public Type AnnotationType { get; init; }

        public string AnnotationContents { get; set; }

        public bool IsNewAnnotation { get; init; }

        public Color? Color { get; set; }

        public double BorderWidth { get; set; }

        /// <summary>
        /// From 0 (clear) to 1 (opaque).
        /// </summary>
        public double Opacity { get; set; } = 1;
    }

    public class NamedAnnotationView : MarkupAnnotationView
    {
        public string IconName { get; set; }
    }
}

namespace PDF.Controls.ManipulationSystem
{
    using PDF.Controls.Annotations;
    using System.Windows;
    using PDF.Core;

    /// <summary>
    /// A stamp annotation: its drawing, size and the piece info saved with it under an owner key.
    /// </summary>
    public class StampEditor : MarkupAnnotationView
    {
        private readonly Dictionary<string, PDF.Core.Dictionary> pieceInfos = new();

        public Drawing Drawing { get; private set; }

        public Size Size { get; private set; }

        public byte AnnotationOpacity => (byte)Math.Round(Opacity * 255);

        public void SetDrawing(Drawing drawing, string owner, PDF.Core.Dictionary pieceInfo, double width, double height)
        {
            SetDrawing(drawing, owner, pieceInfo);
            Size = new Size(width, height);
        }

        public void SetDrawing(Drawing drawing, string owner, PDF.Core.Dictionary pieceInfo)
        {
            Drawing = drawing;
            pieceInfos[owner] = pieceInfo;
        }

        /// <summary>
        /// A constant stamp drawn at the given scale.
        /// </summary>
        public void SetDrawing(Drawing drawing, double scale)
        {
            Drawing = drawing;
            Size = new Size(drawing.Bounds.Width * scale, drawing.Bounds.Height * scale);
        }

        public PDF.Core.Dictionary LoadPieceInfo(string owner) => pieceInfos.GetValueOrDefault(owner);

        public void InvalidateContent()
        {
        }
    }
}
