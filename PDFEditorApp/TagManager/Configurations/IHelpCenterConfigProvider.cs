/*
 * Supplies help center configuration for a given language code.
 */
using OfficeSuite.TagManager.HelpCenter;

namespace PDFEditorApp.TagManager.Configurations
{
    public interface IHelpCenterConfigProvider
    {
        HelpCenterConfiguration GetHelpCenterConfig(string languageCode);
    }
}
