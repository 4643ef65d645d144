/*
 * Holds the in-app product identifiers, the discount code and the paywall flags as read-only
 * values fixed at construction. Any string argument that arrives null is replaced by a built-in
 * default. The three booleans are stored exactly as given.
 */
namespace PDFEditorApp.TagManager.Configurations;

public class InAppsConfiguration
{
	public InAppsConfiguration(string inAppPremium, string inAppOneOff, string inAppUltimate,
		string discountCode, string inAppUltimateForSubscriptionUpgrade, bool enableAlternativeInApps,
		string inAppPremiumAlternative, string inAppUltimateAlternative, string inAppTeams,
		bool usePricelist2026, bool useFaceliftedMultiplePlansDialog)
	{
		// The ?? fallbacks act only on null. An empty string passed in is kept, so a caller that
		// wants the default must pass null, which happens when a provider lookup leaves its out
		// value null.
		InAppPremium = inAppPremium ?? "mobistore.mobipdf-premium-windows.win.yearly.49.99.7d.trial";
		InAppOneOff = inAppOneOff ?? "mobistore.mobipdf-lifetime-windows.win.oneoff.99.99";
		InAppUltimate = inAppUltimate ?? "mobistore.mobipdf-ultimate.win.yearly.159.98.7d.trial";
		DiscountCode = discountCode ?? "BIGMNEY2";
		InAppUltimateForSubscriptionUpgrade = inAppUltimateForSubscriptionUpgrade ?? "mobistore.mobipdf-ultimate.win.yearly.80.28.notrial";
		// Booleans have no fallback here, so the caller picks their default before constructing.
		EnableAlternativeInApps = enableAlternativeInApps;
		InAppPremiumAlternative = inAppPremiumAlternative ?? "mobistore.mobipdf-premium-windows.win.monthly.9.99.notrial";
		InAppUltimateAlternative = inAppUltimateAlternative ?? "mobistore.mobipdf-ultimate.win.monthly.15.99.7d.trial";
		InAppTeams = inAppTeams ?? "mobistore.mobipdf-pro-teams.win.yearly.99.99.7d.trial";
		UsePricelist2026 = usePricelist2026;
		UseFaceliftedMultiplePlansDialog = useFaceliftedMultiplePlansDialog;
	}

	public string InAppPremium { get; }

	public string InAppOneOff { get; }

	public string InAppUltimate { get; }

	public string InAppUltimateForSubscriptionUpgrade { get; }

	public string DiscountCode { get; }

	public bool EnableAlternativeInApps { get; }

	public string InAppPremiumAlternative { get; }

	public string InAppUltimateAlternative { get; }

	public string InAppTeams { get; }

	public bool UsePricelist2026 { get; }

	public bool UseFaceliftedMultiplePlansDialog { get; }
}
