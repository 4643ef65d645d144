/*
 * Supplies help center configuration for a given language code.
 */
namespace PDFEditorApp.TagManager.Configurations
{
    public interface IHelpCenterConfigProvider
    {
        HelpCenterConfiguration GetHelpCenterConfig(string languageCode);
    }
}
