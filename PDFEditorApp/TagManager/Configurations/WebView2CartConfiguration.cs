/*
 * Immutable holder for a cart's URL template, name, removability and location. It copies its
 * arguments without any checks.
 */
using PDFEditorApp.Utils;

namespace PDFEditorApp.TagManager.Configurations;

public class WebView2CartConfiguration
{
    public WebView2CartConfiguration(
        string cartUrlTemplate,
        string cartName,
        bool isRemoveable,
        WebCardLocation location)
    {
        CartUrlTemplate = cartUrlTemplate;

        CartName = cartName;

        IsRemoveable = isRemoveable;

        Location = location;
    }

    public string CartUrlTemplate { get; }

    public string CartName { get; }

    public bool IsRemoveable { get; }

    public WebCardLocation Location { get; }
}
