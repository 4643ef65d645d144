/*
 * Startup command that opens a temporary file in the main window. If the extra-action text then
 * parses as an ExtraAction, the command runs it through an ActionExecutor built on the shared
 * event aggregator. A cancellation is swallowed without logging; any other exception is logged and
 * the window closes.
 */
using PDFEditorApp.Utils;
using PDFEditorApp.ViewModels;
using PDFCommon;
using QuareFen.CommandLine.Commands;
using System;
using System.Threading.Tasks;
using CommonServiceLocator;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;

namespace PDFEditorApp.CommandLine.Commands
{
    /// <summary>
    /// Opens a temporary copy of a file, then runs an optional extra action.
    /// </summary>
    class OpenTemporaryFileWithExtraActionCommand : IStartupCommand
    {
        private string FilePath { get; set; }
        private string TempFileName { get; set; }
        private PDFMainWindow Window { get; set; }

        private readonly string extraActionString;

        public OpenTemporaryFileWithExtraActionCommand(string filePath, string tempFileName, string extraActionString, PDFMainWindow window)
        {
            this.extraActionString = extraActionString;

            this.FilePath = filePath;
            this.TempFileName = tempFileName;
            this.Window = window;
        }

        public async Task Execute()
        {
            try
            {
                // This is awaited first, so the action runs only after the open completes without
                // throwing.
                await this.Window.OpenTemporaryFile(this.FilePath, this.TempFileName);

                // Numeric text is accepted as well as member names. Null or unknown text skips the
                // action without any error.
                if (Enum.TryParse<ExtraAction>(this.extraActionString, out var extraAction))
                {
                    ActionExecutor executor = new ActionExecutor(ServiceLocator.Current.GetInstance<IEventAggregator>());
                    executor.Execute(extraAction);
                }
            }
            catch (OperationCanceledException)
            {
                //do not log in this case
            }
            catch (Exception ex)
            {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.LogError("Failed to open temporary file. Error: ", ex);

                // This also covers failures raised by the extra action itself, because it runs
                // inside the same try block.
                this.Window.Close();
            }
        }

    }
}
