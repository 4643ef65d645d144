/*
 * The look of the paywall dialogs under the design tests; the views read it, and the current
 * design is the default one.
 */
namespace PDFEditorApp.Dialogs.MultiplePlans.AbTestDesigns
{
    public class PaywallDesignParameters
    {
    }
}
