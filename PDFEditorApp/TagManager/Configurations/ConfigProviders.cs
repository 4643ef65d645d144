/*
 * What the editor's tag-manager configuration provider serves to its readers: rate-us prompting,
 * the in-app offers of the installer and Store builds, the web cart, and the in-apps sold without
 * a trial.
 */
using MSAppNS.TagManager.Providers;

namespace PDFEditorApp.TagManager.Configurations
{
    public interface IRateUsConfigProvider
    {
        RateUsConfiguration GetRateUsConfiguration();
    }

    public interface IInAppsConfigProvider : IChangeable
    {
        InAppsConfiguration GetInAppsConfig();
    }

    public interface IUwpInAppsConfigProvider
    {
        UwpInAppsConfiguration GetUwpInAppsConfig();
    }

    public interface IWebView2CartConfigProvider : IChangeable
    {
        WebView2CartConfiguration GetWebView2RuntimeCartConfiguration();
    }

    public interface IInAppsWithDisabledTrialConfigProvider
    {
        IEnumerable<string> GetInAppsWithDisabledTrial();
    }
}
