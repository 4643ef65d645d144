/*
 * Turns values held by the tag manager into the app's typed configuration objects, and pushes app
 * state back into it as data-layer variables. Each getter looks up keys on MsTagManager, which
 * comes from the base class, and applies its own fallback for a missing key, either inline or
 * through a base OrDefault helper. The state setters write a variable and then call
 * OnConfigChanged, while initialization seeds the same variables without raising it.
 * GetHelpCenterConfig and GetOneOffDownloadUrl write a variable before their lookups, so those
 * reads run with that variable already set.
 */
using System;
using System.Collections.Generic;
using QuareFen.Core.Contracts;
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.TagManager.Providers.BetaUsers;
using MSAppNS.TagManager.Providers.FallbackPromo;
using MSAppNS.TagManager.Providers.HelpCenter;
using MSAppNS.TagManager.Providers.IAP;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using MSAppNS.TagManager.Providers.ProofingOptions;
using MSAppNS.TagManager.Providers.Referral;
using MSAppNS.TagManager.Providers.Translation;
using MSAppNS.TagManager.Providers.UserResearch;
using MSAppNS.TagManager.Providers.MessageBox;
using MSAppNS.TagManager.Providers.QuickInvoice;
using MSAppNS.TagManager.Configurations.OneOffDownload;
using OfficeSuite.TagManager.AppLinks;
using OfficeSuite.TagManager.FallbackPromo;
using OfficeSuite.TagManager.FileMenu;
using OfficeSuite.TagManager.LoyaltyPromo;
using OfficeSuite.TagManager.ProofingOptions;
using OfficeSuite.TagManager.Translation;
using OfficeSuite.TagManager.UserResearch;
using PDFCommon.Dialogs.Evrotrust;
using PDFEditor.Apps.Common.AppMode;
using PDFEditor.Apps.Common.TagManager;
using PDFEditor.Apps.Common.Utils;
using PDFEditorApp.InApps;
using PDFEditorApp.TagManager.Configurations;
using PDFEditorApp.Utils;
using MSAppNS.Controls.Dialogs.Winback;

namespace PDFEditorApp.TagManager;

/// <summary>
/// One instance answers for every listed provider interface, so all of them share the same tag
/// manager and the same change notifications.
/// </summary>
internal class PdfExtraTagManagerConfigProvider :
	PdfExtraTagManagerConfigProviderCommon,
	IRateUsConfigProvider,
	IReaderModeConfigProvider,
	IOneOffDownloadUrlConfigProvider,
	IInAppsWithDisabledTrialConfigProvider,
	IHelpCenterConfigProvider,
	IInAppsConfigProvider,
	IUwpInAppsConfigProvider,
	IWebView2CartConfigProvider,
	ILoyaltyPromoConfigProvider,
	ITranslationConfigProvider,
	IUseOldMonetizationImages,
	IWebCartWaitingConfig,
	IEvrotrustConfigProvider,
	IProofingOptionsConfigProvider,
	IMsiMigrationCleanupConfigProvider,
	IFallbackOfferConfigProvider,
	IBetaChannelConfigProvider,
	ITempPathConfigProvider,
	IWinbackAdmission,
	IWebPaywallConfigProvider,
	IFileMenuConfigurationProvider,
	IUserResearchConfigurationProvider,
	ICelloReferralConfigProvider,
	IQuickInvoiceConfigProvider
{
	/// <summary>
	/// Hands the tag-manager factory and the dispatcher to the base class. The MsTagManager used
	/// throughout comes from there, and this class adds no state of its own.
	/// </summary>
	public PdfExtraTagManagerConfigProvider(Func<Owned<OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy>> createMsTagManager, QuareFen.Core.Contracts.Interfaces.IDispatcher dispatcher)
		: base(createMsTagManager, dispatcher)
	{
	}

	/// <summary>
	/// Seeds starting values on the proxy passed in rather than on MsTagManager. Unlike the Update
	/// methods below, it raises no change notification.
	/// </summary>
	protected override void OnTagManagerInitialize(OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy tagManagerProxy)
	{
		// Base initialization runs first, and only then do the variables below get their starting
		// values.
		base.OnTagManagerInitialize(tagManagerProxy);

		// These are the starting states; for example, winbackState is stored as "noPromo" until
		// UpdateWinbackState or UpdateLongTermFreeUserPromoState changes it.
		UpdateWinbackStateVariable(tagManagerProxy, WinbackState.noPromo);
		UpdateLongTermFreeUserPromoStateVariable(tagManagerProxy, LongTermFreeUserPromoState.unknown);

		// Reads the static ReaderModeStateManager.IsReader, so the tag manager starts with the
		// reader flag the app already holds.
		UpdateIsReaderVariable(tagManagerProxy, ReaderModeStateManager.IsReader);
	}

	public int WebCartTimeoutInMinutes => GetWebCartTimeoutOrDefault();

	public QuickInvoiceConfiguration GetQuickInvoiceConfiguration() => GetQuickInvoiceConfigurationOrDefault();

	/// <summary>
	/// Writes the isReader variable and then raises OnConfigChanged. The write comes first so that
	/// anything reacting to the change reads the new value.
	/// </summary>
	public void UpdateIsReader(bool isReader)
	{
		UpdateIsReaderVariable(MsTagManager, isReader);
		OnConfigChanged();
	}

	/// <summary>
	/// Follows the same write-then-notify order as UpdateIsReader, here for the winback state.
	/// </summary>
	internal void UpdateWinbackState(WinbackState winbackState)
	{
		UpdateWinbackStateVariable(MsTagManager, winbackState);
		OnConfigChanged();
	}

	internal void UpdateLongTermFreeUserPromoState(LongTermFreeUserPromoState longTermFreeUserPromoState)
	{
		UpdateLongTermFreeUserPromoStateVariable(MsTagManager, longTermFreeUserPromoState);
		OnConfigChanged();
	}

	internal void UpdateIsMobiOfficePromo(bool isMobiOfficePromo)
	{
		// Formats the bool by hand as lowercase "true" or "false", because bool.ToString() would
		// give "True" or "False".
		MsTagManager.UpdateDataLayerVariable("isMobiOfficePromo",
			isMobiOfficePromo ? "true" : "false");
		OnConfigChanged();
	}

	private static void UpdateWinbackStateVariable(OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy tagManager, WinbackState winbackState)
	{
		// Enum ToString yields the member name, so WinbackState.noPromo is stored as "noPromo".
		// Renaming an enum member therefore changes the stored text.
		tagManager.UpdateDataLayerVariable("winbackState", winbackState.ToString());
	}

	private static void UpdateLongTermFreeUserPromoStateVariable(OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy tagManager, LongTermFreeUserPromoState longTermFreeUserPromoState)
	{
		tagManager.UpdateDataLayerVariable("longTermFreeUserPromoState", longTermFreeUserPromoState.ToString());
	}

	private static void UpdateIsReaderVariable(OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy tagManager, bool isReader)
	{
		// Uses the same lowercase text as the promo flag above, so both booleans share one format.
		tagManager.UpdateDataLayerVariable("isReader", isReader ? "true" : "false");
	}

	public IEnumerable<string> GetInAppsWithDisabledTrial()
	{
		// The key holds identifiers joined by "|", and empty pieces are dropped, so "a||b|" gives
		// a and b. A value that is present but empty yields an empty sequence; the two built-in
		// identifiers are used only when the lookup fails.
		return MsTagManager.TryGetString("inAppsWithDisabledTrial", out string data) ?
			data.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries) :
			new[]
			{
				"com.quarefen.pdfextra.windows.personal-noconvert.49.99.14trial.yearly",
				"com.quarefen.pdfextra.windows.personal-noconvert.50.28.14trial.yearly",
			};
	}

	public OfficeSuite.TagManager.HelpCenter.HelpCenterConfiguration GetHelpCenterConfig(string languageCode)
	{
		// Sets languageCode before the lookups, so the keys below are read with this language in
		// the data layer. The same argument is also passed into the result.
		MsTagManager.UpdateDataLayerVariable("languageCode", languageCode);

		// The lookup results are ignored, so whatever a miss leaves in each out variable is passed
		// on with no fallback.
		MsTagManager.TryGetString("videoTutorialsUrl", out string videoTutorialUrl);
		MsTagManager.TryGetString("userGuideUrl", out string userGuideUrl);
		MsTagManager.TryGetString("helpCenterUrl", out string panelUrl);
		MsTagManager.TryGetString("blogUrl", out string blogUrl);
		MsTagManager.TryGetString("contactSupportUrl", out string contactSupportUrl);
		MsTagManager.TryGetString("provideFeedbackUrl", out string provideFeedbackUrl);
		MsTagManager.TryGetString("feedbackVideoRecordUrl", out string feedbackVideoRecordUrl);

		// The last two arguments come from base helpers that supply their own defaults.
		return new GalleTraHelpCenterConfiguration(
			videoTutorialUrl,
			userGuideUrl,
			panelUrl,
			blogUrl,
			contactSupportUrl,
			provideFeedbackUrl,
			languageCode,
			feedbackVideoRecordUrl,
			IsInAppFeedbackRecorderEnabledOrDefault(),
			ShowFeedbackPopOverOrDefault()
			);
	}

	public RateUsConfiguration GetRateUsConfiguration()
	{
		// Nullable, so a missing day limit stays null instead of becoming 0; the int is copied
		// only when TryGetInt succeeds.
		int? doNotShowAfterCloseDays = null;
		if (MsTagManager.TryGetInt("doNotShowAfterCloseDays", out int doNotShowAfterCloseDaysValue))
			doNotShowAfterCloseDays = doNotShowAfterCloseDaysValue;

		int? doNotShowAfterPositiveRateDays = null;
		if (MsTagManager.TryGetInt("doNotShowAfterPositiveRateDays", out int doNotShowAfterPositiveRateDaysValue))
			doNotShowAfterPositiveRateDays = doNotShowAfterPositiveRateDaysValue;

		int? doNotShowAfterNegativeRateDays = null;
		if (MsTagManager.TryGetInt("doNotShowAfterNegativeRateDays", out int doNotShowAfterNegativeRateDaysValue))
			doNotShowAfterNegativeRateDays = doNotShowAfterNegativeRateDaysValue;

		// The URL keys are read without any fallback, and each is passed on as the lookup left it.
		MsTagManager.TryGetString("rateUsNegativeUrlWpf", out string rateUsNegativeUrlWpf);
		MsTagManager.TryGetString("rateUsNegativeUrlUwp", out string rateUsNegativeUrlUwp);
		MsTagManager.TryGetString("rateUsNegativeUrlAmazon", out string rateUsNegativeUrlAmazon);
		MsTagManager.TryGetString("rateUsPositiveAnonymousUrlWpf", out string rateUsPositiveAnonymousUrlWpf);

		// Unlike the day limits, these counts ignore the lookup result, so a miss passes on
		// whatever TryGetInt leaves in the int, with no null to mark it.
		MsTagManager.TryGetInt("showAfterSavedDocumentsCount", out int showAfterSavedDocumentsCount);
		MsTagManager.TryGetInt("showAfterOpenedDocumentsCount", out int showAfterOpenedDocumentsCount);
		MsTagManager.TryGetInt("showAfterOpenedDocumentInactivitySeconds", out int showAfterOpenedDocumentInactivitySeconds);
		MsTagManager.TryGetInt("showAfterConvertedDocumentsCount", out int showAfterConvertedDocumentsCount);

		return new RateUsConfiguration(doNotShowAfterCloseDays, doNotShowAfterPositiveRateDays,
			doNotShowAfterNegativeRateDays, rateUsNegativeUrlWpf, rateUsNegativeUrlUwp, rateUsNegativeUrlAmazon,
			rateUsPositiveAnonymousUrlWpf, showAfterSavedDocumentsCount, showAfterOpenedDocumentsCount,
			showAfterOpenedDocumentInactivitySeconds, showAfterConvertedDocumentsCount);
	}

	public InAppsConfiguration GetInAppsConfig()
	{
		// These string lookups feed InAppsConfiguration, whose constructor replaces any null value
		// with a built-in identifier, so no fallbacks are needed here.
		MsTagManager.TryGetString("InAppPremium", out var inAppPremium);
		MsTagManager.TryGetString("InAppOneOff", out string inAppOneOff);
		MsTagManager.TryGetString("InAppUltimate", out string inAppUltimate);
		MsTagManager.TryGetString("InAppUltimateForSubscriptionUpgrade", out string inAppUltimateForSubscriptionUpgrade);
		MsTagManager.TryGetString("DefaultDiscountCode", out string discountCode);

		// A missing enableAlternativeInApps key means true, while the two flags below default to
		// false when their keys are missing.
		if (!MsTagManager.TryGetBool("enableAlternativeInApps", out bool enableAlternativeInApps))
			enableAlternativeInApps = true;

		MsTagManager.TryGetString("InAppPremiumAlternative", out string inAppPremiumAlternative);
		MsTagManager.TryGetString("InAppUltimateAlternative", out string inAppUltimateAlternative);

		MsTagManager.TryGetString("InAppTeams", out string inAppTeams);

		if (!MsTagManager.TryGetBool("usePricelist2026", out bool usePricelist2026))
		{
			usePricelist2026 = false;
		}

		if (!MsTagManager.TryGetBool("useFaceliftedMultiplePlansDialog", out bool useFaceliftedMultiplePlansDialog))
		{
			useFaceliftedMultiplePlansDialog = false;
		}

		var inAppsConfiguration = new InAppsConfiguration(
			inAppPremium,
			inAppOneOff,
			inAppUltimate,
			discountCode,
			inAppUltimateForSubscriptionUpgrade,
			enableAlternativeInApps,
			inAppPremiumAlternative,
			inAppUltimateAlternative,
			inAppTeams,
			usePricelist2026,
			useFaceliftedMultiplePlansDialog
			);

		return inAppsConfiguration;
	}

	public string GetOneOffDownloadUrl(string oneOffEdition)
	{
		// Sets activationKeyEdition first, so the download URL is read with the edition already in
		// the data layer.
		MsTagManager.UpdateDataLayerVariable("activationKeyEdition", oneOffEdition);

		// A missing key falls back to a fixed download address. A value that is present but empty
		// is returned unchanged.
		if (!MsTagManager.TryGetString("installationDownloadURL", out var installationDownloadUrl))
		{
			installationDownloadUrl = "https://downloads.example/app/download";
		}

		return installationDownloadUrl;
	}

	public WebView2CartConfiguration GetWebView2RuntimeCartConfiguration()
	{
		// The cart template and cart name have no fallback.
		MsTagManager.TryGetString("cart_url_template", out var cartUrlTemplate);
		MsTagManager.TryGetString("cart_name", out var cartName);
		// A missing is_webview2_removeable key means true.
		if (!MsTagManager.TryGetBool("is_webview2_removeable", out var isWebView2Removable))
		{
			isWebView2Removable = true;
		}

		// When the key is missing, the parse is skipped. Parsing ignores case, so "all" matches
		// All, and text that matches no member falls back to All. Enum.TryParse also accepts
		// numeric text such as "3", even when no member has that value.
		if (!MsTagManager.TryGetString("card_location", out var cardLocationString) || !Enum.TryParse<WebCardLocation>(cardLocationString, true, out var cardLocation))
		{
			cardLocation = WebCardLocation.All;
		}

		var webView2CartConfiguration =
			new WebView2CartConfiguration(cartUrlTemplate, cartName, isWebView2Removable, cardLocation);
		return webView2CartConfiguration;
	}

	public UwpInAppsConfiguration GetUwpInAppsConfig()
	{
		// Reads the same three keys as GetInAppsConfig but passes them on raw, without the null
		// replacement that InAppsConfiguration applies.
		MsTagManager.TryGetString("InAppPremium", out string inAppPremium);
		MsTagManager.TryGetString("InAppUltimate", out string inAppUltimate);
		MsTagManager.TryGetString("InAppOneOff", out string inAppOneOff);
		return new UwpInAppsConfiguration(inAppPremium, inAppUltimate, inAppOneOff);
	}

	public WinBackConfiguration GetWinBackConfig()
	{
		// The bool and the three ints ignore the lookup result, so a missing key passes on
		// whatever the out variable holds. Only the two view limits below keep a missing value as
		// null.
		MsTagManager.TryGetBool("WinbackIsEnabled", out var winbackIsEnabled);
		MsTagManager.TryGetInt("WinBackFreeTrialThresholdDays", out var winBackFreeTrialThresholdDays);
		MsTagManager.TryGetInt("WinBackDaysBeforeExpirationThreshold", out var winBackDaysBeforeExpirationThreshold);
		MsTagManager.TryGetInt("WinBackDaysBetweenViews", out var winBackDaysBetweenViews);

		int? winBackMaxViews = null;
		if (MsTagManager.TryGetInt("WinBackMaxViews", out var winBackMaxViewsValue))
			winBackMaxViews = winBackMaxViewsValue;

		int? winBackMaxViewsPerDay = null;
		if (MsTagManager.TryGetInt("WinBackMaxViewsPerDay", out var winBackMaxViewsPerDayValue))
			winBackMaxViewsPerDay = winBackMaxViewsPerDayValue;

		return new WinBackConfiguration(
			winbackIsEnabled,
			winBackFreeTrialThresholdDays,
			winBackDaysBeforeExpirationThreshold,
			winBackDaysBetweenViews,
			winBackMaxViews,
			winBackMaxViewsPerDay);
	}

	public LoyaltyPromoConfiguration GetLoyaltyPromoConfig()
	{
		// enablePromo has no fallback.
		MsTagManager.TryGetBool("MobiOfficePromoIsEnabled", out var enablePromo);
		MsTagManager.TryGetString("MobiOfficePromoUrl", out var promoUrl);
		// The discount percentage is read and passed on as text, not parsed.
		MsTagManager.TryGetString("MobiOfficePromoDiscountPercentage", out var discountPercentageString);

		// Nullable ints let the ?? below tell a missing key from a configured 0. For example, a
		// key set to 0 keeps 0, while a missing key takes DefaultMobiPDF.DialogFrequencyDays.
		int? dialogFrequencyDays = null;
		if (MsTagManager.TryGetInt("MobiOfficePromoDialogFrequencyDays", out var dialogFrequencyDaysValue)) dialogFrequencyDays = dialogFrequencyDaysValue;

		int? oldSubscriptionThresholdDays = null;
		if (MsTagManager.TryGetInt("MobiOfficeOldSubscriptionThresholdDays", out var oldSubscriptionThresholdDaysValue)) oldSubscriptionThresholdDays = oldSubscriptionThresholdDaysValue;

		// if any of the values are missing we use the defaults

		return new LoyaltyPromoConfiguration(
			enablePromo,
			dialogFrequencyDays ?? LoyaltyPromoConfiguration.DefaultMobiPDF.DialogFrequencyDays,
			oldSubscriptionThresholdDays ?? LoyaltyPromoConfiguration.DefaultMobiPDF.OldSubscriptionThresholdDays,
			promoUrl ?? LoyaltyPromoConfiguration.DefaultMobiPDF.PromoUrl,
			discountPercentageString ?? LoyaltyPromoConfiguration.DefaultMobiPDF.DiscountPercentage);
	}

	public bool GetIsTranslationEnabled()
	{
		// Passes true to the base helper as the fallback value.
		return GetIsTranslationEnabledOrDefault(true);
	}

	public PDFTranslationConfiguration GetPDFTranslationConfiguration()
	{
		return GetPDFTranslationConfigOrDefault();
	}

	public ProofingOptionsConfiguration GetProofingOptionsConfig()
	{
		// Returns the fixed default without consulting the tag manager.
		return ProofingOptionsConfiguration.Default;
	}

	public OfficeSuite.TagManager.MsiMigration.MsiMigrationCleanupConfig GetMigrationCleanupConfig()
	{
		// Passes DefaultMobiPDF to the base helper as the fallback.
		return
			GetMigrationCleanupConfigOrDefault(OfficeSuite.TagManager.MsiMigration.MsiMigrationCleanupConfig
				.DefaultMobiPDF);
	}

	public PDFCommon.Dialogs.Evrotrust.EvrotrustConfiguration GetEvrotrustConfiguration()
	{
		// The three keys are used without fallback, so a missing flag passes on whatever
		// TryGetBool leaves in isEnabled.
		MsTagManager.TryGetBool("EvrotrustIsEnabled", out var isEnabled);
		MsTagManager.TryGetString("EvrotrustLearnMoreUrl", out var learnMoreUrl);
		MsTagManager.TryGetString("EvrotrustContactSupportUrl", out var contactSupportUrl);

		return new PDFCommon.Dialogs.Evrotrust.EvrotrustConfiguration(isEnabled, learnMoreUrl, contactSupportUrl);
	}

	public FallbackOfferConfiguration GetFallbackOfferConfiguration()
	{
		return GetFallbackOfferConfigurationOrDefault(FallbackOfferConfiguration.DefaultMobiPDF);
	}

	public bool GetEnforceBetaChannel()
	{
		// The fallback is false, as it is for the referral flag below.
		return GetEnforceBetaChannelOrDefault(false);
	}

	public UserResearchConfiguration GetUserResearchConfig()
	{
		// This and several getters below delegate entirely to base helpers, with no fallback given
		// here.
		return GetUserResearchConfigOrDefault();
	}

	public bool UsePackageTemp()
	{
		return UsePackageTempOrDefault();
	}

	public WebPaywallConfig GetWebPaywallConfig()
	{
		// WebPaywallConfig.Default is the fallback handed to the base helper.
		return GetWebPaywallConfigOrDefault(WebPaywallConfig.Default);
	}

	public FileMenuConfiguration GetFileMenuConfiguration()
	{
		return GetFileMenuConfigurationOrDefault();
	}

	public bool GetIsCelloReferralEnabled()
	{
		return GetIsCelloReferralEnabledOrDefault(false);
	}

	/// <summary>
	/// These members return constants and never read the tag manager: both discount codes are empty
	/// and every flag is false.
	/// </summary>
	public bool UseOldMonetizationImages => false;

	public string LowOfferDiscountCode => string.Empty;

	public string HighOfferDiscountCode => string.Empty;

	public bool OfferEnabled => false;

	public bool IsWinbackEnabled => false;

	public bool IsInWinback => false;
}
