/*
 * Prism pub/sub event types for clipboard, tab, tools-search, select-dialog and tools-dialog
 * notifications. Two of them carry a payload.
 */
using PDFEditorApp.Views.Ribbon.Tabs;
using MSAppNS.DialogServices;
using Prism.Events;

namespace PDFEditorApp.PubSubEvents;

public class ClipboardContentChangedEvent : PubSubEvent
{
}

/// <summary>
/// Subscribers receive the PdfExtraTab that was selected.
/// </summary>
public class TabSelectedEvent : PubSubEvent<PdfExtraTab>
{
}

public class SearchForToolsClosedEvent : PubSubEvent
{
}

/// <summary>
/// Subscribers receive the IDialogResult of the dialog that closed.
/// </summary>
public class SelectDialogClosedEvent : PubSubEvent<IDialogResult>
{
}

public class ToolsDialogClosedEvent : PubSubEvent
{
}
