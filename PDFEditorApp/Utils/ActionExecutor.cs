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
    public class ActionExecutor
    {
        private static readonly Dictionary<ExtraAction, PDfExtraTab> Tabs = new()
        {
            [ExtraAction.EditTextAndImages] = PDfExtraTab.Edit,
            [ExtraAction.HeadersAndFooters] = PDfExtraTab.Edit,
            [ExtraAction.PageNumbers] = PDfExtraTab.Edit,
            [ExtraAction.Watermark] = PDfExtraTab.Edit,
            [ExtraAction.Background] = PDfExtraTab.Edit,
            [ExtraAction.Flatten] = PDfExtraTab.Edit,
            [ExtraAction.EditForms] = PDfExtraTab.Form,
            [ExtraAction.FillAndSign] = PDfExtraTab.FillAndSign,
            [ExtraAction.ReviewAndAnnotate] = PDfExtraTab.Comment,
            [ExtraAction.Protect] = PDfExtraTab.Protect,
            [ExtraAction.ShowOrganizePages] = PDfExtraTab.Pages,
            [ExtraAction.ConvertToWord] = PDfExtraTab.Convert,
            [ExtraAction.ConvertToExcel] = PDfExtraTab.Convert,
            [ExtraAction.ConvertToPowerpoint] = PDfExtraTab.Convert,
            [ExtraAction.ConvertToEPub] = PDfExtraTab.Convert,
            [ExtraAction.ConvertToImage] = PDfExtraTab.Convert,
            [ExtraAction.ConvertToHtml] = PDfExtraTab.Convert,
            [ExtraAction.ConvertToRtf] = PDfExtraTab.Convert,
            [ExtraAction.RecognizeText] = PDfExtraTab.Convert,
            [ExtraAction.TranslatePDF] = PDfExtraTab.Convert,
            [ExtraAction.ReadMode] = PDfExtraTab.View,
        };

        private readonly IEventAggregator messenger;

        public ActionExecutor(IEventAggregator messenger)
        {
            this.messenger = messenger;
        }

        public void Execute(ExtraAction action)
        {
            if (Tabs.TryGetValue(action, out var tab))
            {
                messenger.GetEvent<TabSelectedEvent>().Publish(tab);
            }
            else if (action == ExtraAction.GoToPrint)
            {
                PDFApplication.WindowViewModel?.OpenPrintDialogCommand.Execute(null);
            }
            else if (action == ExtraAction.Compress)
            {
                (PDFApplication.WindowViewModel as PdfExtraWindowViewModel)?.SaveAndCompressCommand.Execute(null);
            }
        }
    }
}
