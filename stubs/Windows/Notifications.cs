/*
 * Stand-in for Windows.Data.Xml.Dom and Windows.UI.Notifications: toast XML over System.Xml, and
 * a notifier that records the toast it would show and activates it when the user's click is
 * played.
 */
namespace Windows.Data.Xml.Dom
{
    public interface IXmlNode
    {
        IXmlNode AppendChild(IXmlNode newChild);
    }

    public class XmlNode(global::System.Xml.XmlNode node) : IXmlNode
    {
        internal global::System.Xml.XmlNode Node { get; } = node;

        public IXmlNode AppendChild(IXmlNode newChild) => Wrap(Node.AppendChild(((XmlNode)newChild).Node)!);

        internal static IXmlNode Wrap(global::System.Xml.XmlNode node) => node is global::System.Xml.XmlElement element ? new XmlElement(element) : new XmlNode(node);
    }

    public sealed class XmlElement(global::System.Xml.XmlElement element) : XmlNode(element)
    {
        public void SetAttribute(string attributeName, string attributeValue) => element.SetAttribute(attributeName, attributeValue);
    }

    public sealed class XmlNodeList(global::System.Xml.XmlNodeList nodes)
    {
        public IXmlNode this[int index] => XmlNode.Wrap(nodes[index]!);
    }

    public sealed class XmlDocument
    {
        internal global::System.Xml.XmlDocument Document { get; } = new();

        public void LoadXml(string xml) => Document.LoadXml(xml);

        public string GetXml() => Document.OuterXml;

        public XmlNodeList GetElementsByTagName(string tagName) => new(Document.GetElementsByTagName(tagName));

        public IXmlNode CreateTextNode(string data) => new XmlNode(Document.CreateTextNode(data));

        public IXmlNode? SelectSingleNode(string xpath) => Document.SelectSingleNode(xpath) is { } node ? XmlNode.Wrap(node) : null;
    }
}

namespace Windows.UI.Notifications
{
    using Windows.Data.Xml.Dom;
    using Windows.Foundation;

    public enum ToastTemplateType
    {
        ToastText01 = 4,
    }

    public sealed class ToastActivatedEventArgs(string arguments)
    {
        public string Arguments { get; } = arguments;
    }

    public sealed class ToastNotification(XmlDocument content)
    {
        public XmlDocument Content { get; } = content;

        public event TypedEventHandler<ToastNotification, object> Activated;

        internal void Activate(string arguments) => Activated?.Invoke(this, new ToastActivatedEventArgs(arguments));
    }

    public sealed class ToastNotifier
    {
        private static volatile ToastNotification lastShown;

        /// <summary>
        /// Unlike Windows, this stub displays nothing: it logs the toast's XML and keeps the toast
        /// for Click.
        /// </summary>
        public void Show(ToastNotification notification)
        {
            StandIn.Record($"Toast shown {notification.Content.GetXml()}");
            lastShown = notification;
        }

        /// <summary>
        /// Stands for the user clicking the last toast shown, its body or one of its buttons: the
        /// click is recorded, and the toast is activated with the arguments of what was clicked.
        /// </summary>
        public static void Click(string arguments)
        {
            StandIn.Record($"Toast clicked {arguments}");
            lastShown.Activate(arguments);
        }
    }

    public static class ToastNotificationManager
    {
        /// <summary>
        /// This stub ignores the template type and always returns the ToastText01 layout, where
        /// Windows returns the layout of the type asked for.
        /// </summary>
        public static XmlDocument GetTemplateContent(ToastTemplateType type)
        {
            var document = new XmlDocument();
            document.LoadXml("<toast><visual><binding template=\"ToastText01\"><text id=\"1\"></text></binding></visual></toast>");
            return document;
        }

        public static ToastNotifier CreateToastNotifier() => new();
    }
}
