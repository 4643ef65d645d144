/*
 * Shows a toast saying the update finished, with the app name and version filled into a resource
 * string, and makes clicking it open the protocol handler read from configuration.
 */
using static System.FormattableString;

using QuareFen.Core.Configuration;
using QuareFen.PackageUpdater.Service.Resources;

using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace QuareFen.PackageUpdater.Service;

internal class NotificationsSender(IReadOnlyConfiguration configuration, IPackageUpdaterLogger logger, IAppInfoProvider appInfoProvider) : INotificationsSender
{
    private readonly IReadOnlyConfiguration configuration = configuration;
    private readonly IPackageUpdaterLogger logger = logger;
    private readonly IAppInfoProvider appInfoProvider = appInfoProvider;

    public void SendPackageUpdateCompletedSuccessfully()
    {
        var protocol = configuration["Product:ProtocolHandler"];
        SendProtocolNotification(string.Format(AppResources.UpdateNoficationText, $"{appInfoProvider.GetAppDisplayName()}", $"{appInfoProvider.GetAppVersion()}"), protocol!);
    }

    private static void SendProtocolNotification(string text, string protocol, IReadOnlyDictionary<string, string>? args = null)
    {
        // ToastText01 has a single text element, so index 0 is the only place for the message.
        var toastXml = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText01);
        var textNodes = toastXml.GetElementsByTagName("text");
        textNodes[0].AppendChild(toastXml.CreateTextNode(text));
        string argString = string.Empty;
        // Pairs are joined as key=value with semicolons using invariant formatting, so {a:1, b:2}
        // gives a launch value of protocol:a=1;b=2; with no args it is just the protocol followed
        // by a colon.
        if (args != null && args.Count > 0)
        {
            argString = string.Join(";", args.Select(arg => Invariant($"{arg.Key}={arg.Value}")));
        }

        var toastElem = (XmlElement)toastXml.SelectSingleNode("/toast")!;
        toastElem.SetAttribute("launch", $"{protocol}:{argString}");
        // Protocol activation makes a click launch the URI held in the launch attribute.
        toastElem.SetAttribute("activationType", "protocol");

        var toast = new ToastNotification(toastXml);
        var toastNotifier = ToastNotificationManager.CreateToastNotifier();
        toastNotifier.Show(toast);
    }
}
