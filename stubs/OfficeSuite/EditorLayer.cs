/*
 * Stand-in for parts of the PDF editor layer (PDFCommon) the editor's window, ribbon and tools use:
 * its routed commands and whether text recognition can run (its language data must be installed).
 */
using System.IO;
using System.Windows.Input;

namespace PDFCommon
{
    public static class PDFCommands
    {
        public static RoutedUICommand Find { get; } = Create(nameof(Find));
        public static RoutedUICommand SwitchEditing { get; } = Create(nameof(SwitchEditing));
        public static RoutedUICommand ShowObjectProperties { get; } = Create(nameof(ShowObjectProperties));
        public static RoutedUICommand FormEdit { get; } = Create(nameof(FormEdit));
        public static RoutedUICommand EnterPreferredEditMode { get; } = Create(nameof(EnterPreferredEditMode));
        public static RoutedUICommand AlignLeft { get; } = Create(nameof(AlignLeft));
        public static RoutedUICommand AlignCenter { get; } = Create(nameof(AlignCenter));
        public static RoutedUICommand AlignRight { get; } = Create(nameof(AlignRight));
        public static RoutedUICommand SignWithEvrotrust { get; } = Create(nameof(SignWithEvrotrust));
        public static RoutedUICommand MarkForRedaction { get; } = Create(nameof(MarkForRedaction));
        public static RoutedUICommand ApplyRedaction { get; } = Create(nameof(ApplyRedaction));
        public static RoutedUICommand SmartRedact { get; } = Create(nameof(SmartRedact));
        public static RoutedUICommand SearchRedact { get; } = Create(nameof(SearchRedact));
        public static RoutedUICommand CompressAndSaveAs { get; } = Create(nameof(CompressAndSaveAs));
        public static RoutedUICommand CopyAnnotationContents { get; } = Create(nameof(CopyAnnotationContents));
        public static RoutedUICommand RecognizeText { get; } = Create(nameof(RecognizeText));

        private static RoutedUICommand Create(string name) => new(name, name, typeof(PDFCommands));
    }
}

namespace PDFCommon.Utils
{
    /// <summary>
    /// Text recognition needs the engine's language data beside the application.
    /// </summary>
    public static class OCRVisibleHelper
    {
        public static bool OCRAvailable => Directory.Exists(Path.Combine(AppContext.BaseDirectory, "tessdata"));
    }
}
