/*
 * Turns messages from the web cart into actions: opening the premium paywall or opening a web
 * address in the default browser. A message is either a JSON object with action and url fields or
 * a JSON string that holds only the action name. Any parse error or unknown action is logged under
 * one tag and not thrown.
 */
using System;
using System.Text.Json;
using QuareFen.Logging;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;

namespace PDFEditorApp.Utils
{
    /** Executor for messages sent by webCart
     * Show paywall with custom analytics
    */
    public class WebCartMessageExecutor
    {
        private readonly IUpgrader upgrader;

        public WebCartMessageExecutor(IUpgrader upgrader)
        {
            this.upgrader = upgrader;
        }

        /// <summary>
        /// Function to execute messages received from webCart  
        /// </summary>
        /// <param name="message"></param>
        /// <param name="triggeredBy"></param>
        public void ExecuteMessage(string message, TriggeredBySource triggeredBy)
        {
            // Null or empty messages are ignored without logging.
            if (!string.IsNullOrEmpty(message))
            {
                string tag = "WebCartMessageExecutor";
                try
                {
                    var (action, url) = ParseMessage(message);

                    switch (action)
                    {
                        case "openPaywall":
                            upgrader.GoPremiumCommand.Execute(triggeredBy);
                            break;
                        case "openUrl":
                            // Only absolute http or https addresses are launched, through the
                            // shell so that the system's default handler opens them; anything else
                            // is logged.
                            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                            {
                                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = url, UseShellExecute = true });
                            }
                            else
                            {
                                Log.WriteError(tag, $"Unsupported url from the webcart: {url}");
                            }
                            break;

                        default:
                            Log.WriteError(tag, $"Unsupported action from the webcart: {action}");
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    Log.WriteError(tag, $"Unable to parse message:{message} from the webcart with Exception: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Fetch action and url from message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private (string Action, string Url) ParseMessage(string message)
        {
            using var document = JsonDocument.Parse(message);
            var root = document.RootElement;

            // "message": "{"action": "openUrl", "url": "..."}"
            if (root.ValueKind != JsonValueKind.String
               && root.TryGetProperty("action", out var actionElement)
               && root.TryGetProperty("url", out var urlElement))
            {
                return (actionElement.ToString(), urlElement.ToString());
            }

            // Fallback: a JSON string root such as "openPaywall" yields its unquoted text as the
            // action with a null url. An object missing either field yields its raw JSON text,
            // which matches no case in the switch and is logged.
            return (root.ToString(), null);
        }
    }
}
