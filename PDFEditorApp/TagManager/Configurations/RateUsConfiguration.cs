/*
 * Holds the rate-us prompt settings and replaces missing or out-of-range input with fixed
 * defaults. Day settings keep zero, but count and seconds settings replace zero as well. URL
 * settings fall back only on null, so an empty string is kept.
 */
namespace PDFEditorApp.TagManager.Configurations;

public class RateUsConfiguration
{
    private const int DoNotShowAfterCloseDaysDefaultValue = 2;

    private const int DoNotShowAfterPositiveRateDaysDefaultValue = 999;

    private const int DoNotShowAfterNegativeRateDaysDefaultValue = 60;

    private const string RateUsNegativeUrlWpfDefaultValue = "https://www.surveymonkey.com/r/2D3GJ6Y";

    private const string RateUsNegativeUrlUwpDefaultValue = "https://pdf-product.example/feedback-survey?referrer=windows-uwp-feedback";

    private const string RateUsNegativeUrlAmazonDefaultValue = "https://www.surveymonkey.com/r/2D3GJ6Y";

    private const string RateUsPositiveAnonymousUrlWpfDefaultValue = "https://www.trustpilot.com/evaluate/pdf-product.example";

    private const int ShowAfterSavedDocumentsCountDefaultValue = 1;

    private const int ShowAfterOpenedDocumentsDefaultValue = 5;

    private const int ShowAfterOpenedDocumentInactivitySecondsDefaultValue = 30;

    private const int ShowAfterConvertedDocumentsCountDefaultValue = 3;

    public RateUsConfiguration(
        int? doNotShowAfterCloseDays,
        int? doNotShowAfterPositiveRateDays,
        int? doNotShowAfterNegativeRateDays,
        string? rateUsNegativeUrlWpf,
        string? rateUsNegativeUrlUwp,
        string? rateUsNegativeUrlAmazon,
        string? rateUsPositiveAnonymousUrlWpf,
        int showAfterSavedDocumentsCount,
        int showAfterOpenedDocumentsCount,
        int showAfterOpenedDocumentInactivitySeconds,
        int showAfterConvertedDocumentsCount)
    {
        // For an int?, a comparison with null is false, so null and negative values both fall
        // back. For example, null or -1 gives 2, while 0 is kept as 0.
        DoNotShowAfterCloseDays = doNotShowAfterCloseDays >= 0 ? doNotShowAfterCloseDays.Value : DoNotShowAfterCloseDaysDefaultValue;

        DoNotShowAfterPositiveRateDays = doNotShowAfterPositiveRateDays >= 0 ? doNotShowAfterPositiveRateDays.Value : DoNotShowAfterPositiveRateDaysDefaultValue;

        DoNotShowAfterNegativeRateDays = doNotShowAfterNegativeRateDays >= 0 ? doNotShowAfterNegativeRateDays.Value : DoNotShowAfterNegativeRateDaysDefaultValue;

        RateUsNegativeUrlWpf = rateUsNegativeUrlWpf ?? RateUsNegativeUrlWpfDefaultValue;

        RateUsNegativeUrlUwp = rateUsNegativeUrlUwp ?? RateUsNegativeUrlUwpDefaultValue;

        RateUsNegativeUrlAmazon = rateUsNegativeUrlAmazon ?? RateUsNegativeUrlAmazonDefaultValue;

        RateUsPositiveAnonymousUrlWpf = rateUsPositiveAnonymousUrlWpf ?? RateUsPositiveAnonymousUrlWpfDefaultValue;

        // Any value of zero or below falls back. For example, 0 saved documents becomes 1, and -5
        // seconds of inactivity becomes 30.
        ShowAfterSavedDocumentsCount = showAfterSavedDocumentsCount > 0 ? showAfterSavedDocumentsCount : ShowAfterSavedDocumentsCountDefaultValue;

        ShowAfterOpenedDocumentsCount = showAfterOpenedDocumentsCount > 0 ? showAfterOpenedDocumentsCount : ShowAfterOpenedDocumentsDefaultValue;

        ShowAfterOpenedDocumentInactivitySeconds = showAfterOpenedDocumentInactivitySeconds > 0 ? showAfterOpenedDocumentInactivitySeconds : ShowAfterOpenedDocumentInactivitySecondsDefaultValue;

        ShowAfterConvertedDocumentsCount = showAfterConvertedDocumentsCount > 0 ? showAfterConvertedDocumentsCount : ShowAfterConvertedDocumentsCountDefaultValue;
    }

    public int DoNotShowAfterCloseDays { get; }

    public int DoNotShowAfterPositiveRateDays { get; }

    public int DoNotShowAfterNegativeRateDays { get; }

    public string RateUsNegativeUrlWpf { get; }

    public string RateUsNegativeUrlUwp { get; }

    public string RateUsNegativeUrlAmazon { get; }

    public string RateUsPositiveAnonymousUrlWpf { get; }

    public int ShowAfterSavedDocumentsCount { get; }

    public int ShowAfterOpenedDocumentsCount { get; }

    public int ShowAfterOpenedDocumentInactivitySeconds { get; }

    public int ShowAfterConvertedDocumentsCount { get; }
}
