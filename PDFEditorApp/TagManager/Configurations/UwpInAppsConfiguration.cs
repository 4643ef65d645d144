/*
 * Stores three store in-app product identifiers. Each null argument is replaced by a fixed
 * identifier, while an empty string is kept.
 */
namespace PDFEditorApp.TagManager.Configurations;

public class UwpInAppsConfiguration
{
    public UwpInAppsConfiguration(
        string? personalInApp,
        string? ultimateInApp,
        string? oneOffInApp)
    {
        // The personalInApp argument is stored as PremiumInApp.
        PremiumInApp = personalInApp ?? "msstore.galletra-premium-windows.win.yearly.49.99.7d.trial";

        UltimateInApp = ultimateInApp ?? "msstore.galletra-ultimate.win.yearly.160.56.7d.trial";

        OneOffInApp = oneOffInApp ?? "msstore.galletra-desktop-windows.win.oneoff.99.99";
    }

    public string PremiumInApp { get; }

    public string OneOffInApp { get; }

    public string UltimateInApp { get; }
}
