/*
 * The editor's ribbon tabs, as the window model names the selected one.
 */
namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public enum PdfExtraTab
    {
        Home,
        Edit,
        Comment,
        FillAndSign,
        Form,
        Pages,
        Convert,
        Protect,
        View,
        SearchForTools,
    }
}
