/*
 * A web offer card: the page address for the user's language and the host's background colour,
 * and the command that runs what the page asks for.
 */
using System.Windows.Input;
using MSAppNS.Utils.Analytics;
using PDFEditorApp.Utils;
using Prism.Commands;

namespace PDFEditorApp.ViewModels
{
    public class WebCartViewModel
    {
        public WebCartViewModel(WebCartMessageExecutor executor, string urlTemplate, string cartName, bool isRemoveable, string languageCode, string background)
        {
            // The template takes the language code as {0} and the background colour as {1}.
            Url = string.Format(urlTemplate, languageCode, background);
            CartName = cartName;
            IsRemoveable = isRemoveable;
            ExecuteActionCommand = new DelegateCommand<PDFExtraWebViewEventArgs>(args =>
                executor.ExecuteMessage(args.Message, Enum.TryParse<TriggeredBySource>(args.Host, out var host) ? host : default));
        }

        public string Url { get; }

        public string CartName { get; }

        public bool IsRemoveable { get; }

        public ICommand ExecuteActionCommand { get; }
    }
}
