/*
 * The kinds of annotation editor; each kind keeps its own default properties.
 */
namespace PDFCommon.Resources.Annotations
{
    public enum AnnotationEditorType
    {
        Note,
        Stamp,
        FillAndSignMark,
        QuickSign,
        RedactAnnotation,
    }
}
