/*
 * Base of the editors of annotations shown as a named icon (such as sticky notes): a reset gives
 * the kind's last used icon, or the subclass's default icon.
 */
using PDF.Controls.Annotations;
using PDFCommon.Resources.Annotations;

namespace PDFCommon.ViewModels
{
    public abstract class NamedAnnotationEditorViewModel : MarkupEditorViewModel
    {
        protected const string IconNamePropertyName = nameof(IconName);

        protected string defaultIconName;

        protected NamedAnnotationEditorViewModel(AnnotationEditorType editorType, NamedAnnotationView editor, PDF.Core.Document document)
            : base(editorType, editor)
        {
        }

        private NamedAnnotationView NamedEditor => (NamedAnnotationView)Editor;

        public string IconName
        {
            get => NamedEditor.IconName;
            set => SetEditorProperty(IconNamePropertyName, value, () => NamedEditor.IconName = value);
        }

        public override void ResetProperties()
        {
            base.ResetProperties();
            IconName = GetDefaultProperty(EditorType, IconNamePropertyName, defaultIconName);
        }
    }
}
