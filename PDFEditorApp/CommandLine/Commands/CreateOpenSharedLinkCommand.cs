/*
 * Opens a shared link or cloud file at startup. When the extra-action text parses as an
 * ExtraAction and the window is a PDFEditorWindow, the open goes to the editor window together
 * with that action; otherwise the base command handles it unchanged.
 */
using MSAppNS;
using QuareFen.CommandLine.Commands;
using MSAppNS.Cloud;
using QuareFen.MSConnect;
using PDFEditorApp.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace PDFEditorApp.CommandLine.Commands
{
    /// <summary>
    /// Adds an optional extra action to shared-link and cloud opening.
    /// </summary>
    public class CreateOpenSharedLinkCommand : OpenSharedLinkCommand
    {
        /// <summary>
        /// Raw command-line text that may be null. It is parsed again on each open call.
        /// </summary>
        private readonly string extraActionString;

        public CreateOpenSharedLinkCommand(string fileAccount,
           string fileKey,
           string fileName,
           MSWindow window,
           string extraAction,
           IMSConnectService msConnectService)
            : base(fileAccount, fileKey, fileName, window, msConnectService)
        {
            this.extraActionString = extraAction;
        }

        protected override Task OpenOrRecoverCloudFile(DriveFile driveFile)
        {
            // An unparsable or null action string, or a window that isn't a PDFEditorWindow, falls
            // back to the plain base behaviour.
            if (_window is PDFEditorWindow window && Enum.TryParse<ExtraAction>(extraActionString, out var extraAction))
            {
                return window.OpenOrRecoverCloudFile(driveFile, extraAction);
            }

            return base.OpenOrRecoverCloudFile(driveFile);
        }

        protected override Task OpenOrRecoverSharedFile(SharedFile sharedFile)
        {
            // Same rule as the cloud path: both tests must pass, or the base method runs without
            // any action.
            if (_window is PDFEditorWindow window && Enum.TryParse<ExtraAction>(extraActionString, out var extraAction))
            {
                return window.OpenOrRecoverSharedLink(sharedFile, extraAction);
            }

            return base.OpenOrRecoverSharedFile(sharedFile);
        }
    }
}
