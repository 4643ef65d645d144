/*
 * Prism pub-sub event with no payload; subscribers are only told that it was published.
 */
using Prism.Events;

namespace PDFEditorApp.PubSubEvents
{
    public class DialogHiddenEvent : PubSubEvent
    {
    }
}
