/*
 * Opens or recovers a cloud drive file through the base command, giving it a new PDF editor dialog
 * service. After a successful open it runs an optional extra action parsed from a string.
 * Cancellation is swallowed; any other exception is logged and closes the window.
 */
using QuareFen.CommandLine.Commands;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Utils;
using PDFEditorApp.ViewModels;
using System;
using System.Threading.Tasks;
using MSAppNS.Cloud;
using MSAppNS;
using QuareFen.MSConnect;
using CommonServiceLocator;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;

namespace PDFEditorApp.CommandLine.Commands
{
    public class OpenOrRecoverCloudFileCommand : OpenOrRecoverCloudFileCommandBase
    {
        private readonly string extraActionString;

        public OpenOrRecoverCloudFileCommand(DriveFile driveFile,
            string extraActionString,
            MSWindow window,
            IMSConnectService msConnectService,
            IMobiDriveIntegration telreZoIntegration)
            : base(driveFile, window, new PdfEditorDialogService(), msConnectService, telreZoIntegration)
        {
            this.extraActionString = extraActionString;
        }

        /// <summary>
        /// Wraps the base open so that failures in either the open or the extra action are handled
        /// in one place.
        /// </summary>
        protected override async Task TryOpen()
        {
            try
            {
                await base.TryOpen();

                // A null or unparsable string skips the action, since TryParse returns false.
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
                logger.LogError("Failed to open cloud file. Error: ", ex);

                this.window.Close();
            }
        }
    }
}
