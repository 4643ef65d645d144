/*
 * Runs the extra action a file was opened for: the document actions bring up the ribbon tab that
 * holds the tool, printing opens the print dialog and compressing saves a compressed copy through
 * the window's compress command, which a free user meets locked.
 */
using PDFCommon;
using PDFEditorApp.PubSubEvents;
using PDFEditorApp.ViewModels;
using PDFEditorApp.Views.Ribbon.Tabs;
using Prism.Events;

namespace PDFEditorApp.Utils
{
    /// <summary>
    /// Holds only the messenger, so building a new instance for each call costs little.
    /// </summary>
    public class ActionExecutor
    {
        /// <summary>
        /// Maps each document action to the ribbon tab that holds its tool. Several actions share a
        /// tab: all convert targets, text recognition and translation land on Convert. Actions with
        /// no entry here fall through to the print and compress checks.
        /// </summary>
        private static readonly Dictionary<ExtraAction, PdfExtraTab> Tabs = new()
        {
            [ExtraAction.EditTextAndImages] = PdfExtraTab.Edit,
            [ExtraAction.HeadersAndFooters] = PdfExtraTab.Edit,
            [ExtraAction.PageNumbers] = PdfExtraTab.Edit,
            [ExtraAction.Watermark] = PdfExtraTab.Edit,
            [ExtraAction.Background] = PdfExtraTab.Edit,
            [ExtraAction.Flatten] = PdfExtraTab.Edit,
            [ExtraAction.EditForms] = PdfExtraTab.Form,
            [ExtraAction.FillAndSign] = PdfExtraTab.FillAndSign,
            [ExtraAction.ReviewAndAnnotate] = PdfExtraTab.Comment,
            [ExtraAction.Protect] = PdfExtraTab.Protect,
            [ExtraAction.ShowOrganizePages] = PdfExtraTab.Pages,
            [ExtraAction.ConvertToWord] = PdfExtraTab.Convert,
            [ExtraAction.ConvertToExcel] = PdfExtraTab.Convert,
            [ExtraAction.ConvertToPowerpoint] = PdfExtraTab.Convert,
            [ExtraAction.ConvertToEPub] = PdfExtraTab.Convert,
            [ExtraAction.ConvertToImage] = PdfExtraTab.Convert,
            [ExtraAction.ConvertToHtml] = PdfExtraTab.Convert,
            [ExtraAction.ConvertToRtf] = PdfExtraTab.Convert,
            [ExtraAction.RecognizeText] = PdfExtraTab.Convert,
            [ExtraAction.TranslatePDF] = PdfExtraTab.Convert,
            [ExtraAction.ReadMode] = PdfExtraTab.View,
        };

        private readonly IEventAggregator messenger;

        public ActionExecutor(IEventAggregator messenger)
        {
            this.messenger = messenger;
        }

        /// <summary>
        /// The checks run in order: tab lookup, then print, then compress. Any other action does
        /// nothing.
        /// </summary>
        public void Execute(ExtraAction action)
        {
            if (Tabs.TryGetValue(action, out var tab))
            {
                // The tab is not switched here. It is published as a `TabSelectedEvent` for
                // whichever subscriber selects ribbon tabs.
                messenger.GetEvent<TabSelectedEvent>().Publish(tab);
            }
            else if (action == ExtraAction.GoToPrint)
            {
                // Both print and compress go through the application's current window view model.
                // If there is none, the action is skipped silently. Compress is also skipped when
                // that view model is not a `PdfExtraWindowViewModel`.
                PDFApplication.WindowViewModel?.OpenPrintDialogCommand.Execute(null);
            }
            else if (action == ExtraAction.Compress)
            {
                (PDFApplication.WindowViewModel as PdfExtraWindowViewModel)?.SaveAndCompressCommand.Execute(null);
            }
        }
    }
}
