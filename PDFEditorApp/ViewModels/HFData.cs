/*
 * The piece-info key under which the header and footer dialog keeps its data on a page.
 */
namespace PDFEditorApp.ViewModels.HFData
{
    public class HFData
    {
        public static new string ToString() => nameof(HFData);
    }
}
