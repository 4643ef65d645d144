/*
 * Prism pub-sub event that passes a single bool payload to each subscriber.
 */
using Prism.Events;

namespace PDFEditorApp.PubSubEvents
{
    public class OpenDialogClosedEvent : PubSubEvent<bool>
    {
    }
}
