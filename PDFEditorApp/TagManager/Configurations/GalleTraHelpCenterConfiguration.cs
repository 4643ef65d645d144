/*
 * Builds the help-center link set. Each supplied URL is passed to UseOrDefault together with its
 * built-in fallback. The feedback link is handled apart from the others so that its fallback can
 * depend on the language code. The two flags go straight to the base constructor.
 */
using System.Net;
using OfficeSuite.TagManager.HelpCenter;

namespace PDFEditorApp.TagManager.Configurations;

internal class GalleTraHelpCenterConfiguration : HelpCenterConfiguration
{
    private const string VideoTutorialsUrlDefaultValue = "https://www.vendor.example/galletra/video-tutorials?referrer=galletra-windows-help-section";
    
    private const string UserGuideUrlDefaultValue = "https://www.vendor.example/galletra/user-guide?referrer=galletra-windows-help-section";
    
    private const string HelpCenterRedirectUrlDefaultValue = "https://support.vendor.example/hc/sections/20794422138653-Windows?platform=windows&product=galletra";
    
    private const string ContactSupportRedirectUrlDefaultValue = "https://support.vendor.example/hc/requests/new?platform=windows&product=galletra";
    
    /// <summary>
    /// This is readonly and not const because it calls WebUtility.UrlEncode, which is not allowed
    /// in a C# constant. The encoding lets the redirect URL, with its own ? and &amp;, sit safely
    /// inside the outer query as one value.
    /// </summary>
    private readonly string HelpCenterUrlDefaultValue = $"https://accounts.vendor.example?redirect={WebUtility.UrlEncode(HelpCenterRedirectUrlDefaultValue)}";
    
    private const string BlogUrlDefaultValue = "https://www.vendor.example/blog?referrer=galletra-windows-help-section";
    
    private readonly string ContactSupportUrlDefaultValue = $"https://accounts.vendor.example?redirect={WebUtility.UrlEncode(ContactSupportRedirectUrlDefaultValue)}";
    
    private const string ProvideFeedbackUrlDefaultValue = "https://www.surveymonkey.com/r/2D3GJ6Y";
    
    private const string ProvideFeedbackUrlGermanDefaultValue = "https://www.surveymonkey.com/r/HLWVXLJ";
    
    private const string ProvideFeedbackUrlFrenchDefaultValue = "https://www.surveymonkey.com/r/S8LLQRB";
    
    private const string ProvideFeedbackUrlSpanishDefaultValue = "https://www.surveymonkey.com/r/S8V8D67";

    public GalleTraHelpCenterConfiguration(
        string? videoTutorialsUrl,
        string? userGuideUrl,
        string? helpCenterUrl,
        string? blogUrl,
        string? contactSupportUrl,
        string? provideFeedbackUrl,
        string languageCode,
        string? feedbackVideoRecordUrl,
        bool isInAppFeedbackRecorderEnabled,
        bool showFeedbackPopOver) : base(isInAppFeedbackRecorderEnabled, showFeedbackPopOver)
    {
        VideoTutorialsUrl = UseOrDefault(videoTutorialsUrl, VideoTutorialsUrlDefaultValue);

        UserGuideUrl = UseOrDefault(userGuideUrl, UserGuideUrlDefaultValue);

        HelpCenterUrl = UseOrDefault(helpCenterUrl, HelpCenterUrlDefaultValue);

        BlogUrl = UseOrDefault(blogUrl, BlogUrlDefaultValue);

        ContactSupportUrl = UseOrDefault(contactSupportUrl, ContactSupportUrlDefaultValue);

        // The feedback URL is assigned raw, not through UseOrDefault. ShouldUseDefault then
        // decides whether to keep it or to replace it with a language-specific fallback.
        ProvideFeedbackUrl = provideFeedbackUrl;

        FeedbackVideoRecordUrl = UseOrDefault(
            feedbackVideoRecordUrl,
            "https://feedback.vendor.example/record/request?requester-uuid=YOUR_REQUESTER_UUID&conversation-name=Record+your+feedback");

        // If the supplied feedback URL does not need a default, the method returns and keeps the
        // URL as it was passed.
        if (!ShouldUseDefault(ProvideFeedbackUrl))
        {
            return;
        }

        // Only the exact codes de-DE, fr-FR and es-ES pick localized surveys. Any other code, such
        // as de-AT, falls to the general fallback.
        switch (languageCode)
        {
            case "de-DE":
                ProvideFeedbackUrl = ProvideFeedbackUrlGermanDefaultValue;
                break;
            case "fr-FR":
                ProvideFeedbackUrl = ProvideFeedbackUrlFrenchDefaultValue;
                break;
            case "es-ES":
                ProvideFeedbackUrl = ProvideFeedbackUrlSpanishDefaultValue;
                break;
            default:
                ProvideFeedbackUrl = ProvideFeedbackUrlDefaultValue;
                break;
        }
    }
}
