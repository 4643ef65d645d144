/*
 * Configures the editor view model for note annotations: the note editor type, a "Comment" default
 * icon, and a default color fallback applied on reset.
 */
using System.Windows.Media;
using PDF.Controls.Annotations;
using PDFCommon.Resources.Annotations;

namespace PDFCommon.ViewModels
{
    internal class TextAnnotationEditorViewModel : NamedAnnotationEditorViewModel
    {
        /// <summary>
        /// The editor is cast with as, so a view that is not a NamedAnnotationView reaches the base
        /// as null.
        /// </summary>
        public TextAnnotationEditorViewModel(MarkupAnnotationView editor, PDF.Core.Document document)
            : base(AnnotationEditorType.Note, editor as NamedAnnotationView, document)
        {
            defaultIconName = "Comment";
        }

        public override void ResetProperties()
        {
            base.ResetProperties();
            // The color is passed as the fallback to GetDefaultColor after the base reset.
            Color = GetDefaultColor((Color)ColorConverter.ConvertFromString("#FFEB3B"));
        }
    }
}
