/*
 * Opens a local file through the base command and then, if the extra-action string parses as an
 * ExtraAction, runs that action through an ActionExecutor built on the event aggregator.
 * Cancellation is swallowed without logging. Any other exception, whether raised while opening or
 * while running the action, is logged and closes the window.
 */
using PDFEditorApp.Utils;
using PDFEditorApp.ViewModels;
using PDFCommon.CommandLine.Commands;
using System;
using System.Threading.Tasks;
using MSAppNS;
using CommonServiceLocator;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;

namespace PDFEditorApp.CommandLine.Commands
{
    public class OpenFileCommand : OpenFileCommandBase
    {
        private readonly string extraActionString;

        public OpenFileCommand(string filePath,
           string extraActionString,
           MSWindow window)
            : base(filePath, window)
        {
            this.extraActionString = extraActionString;
        }

        public override async Task Execute()
        {
            try
            {
                await base.Execute();

                // The generic TryParse overload used here is case-sensitive and also accepts
                // numeric strings; a null or unrecognized string skips the action.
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
                logger.LogError("Failed to open file. Error: ", ex);

                this.window.Close();
            }
        }
    }
}
