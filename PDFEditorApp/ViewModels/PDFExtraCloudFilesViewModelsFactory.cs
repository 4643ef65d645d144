/*
 * Builds the open page's cloud listings for the editor: its file filter, the cloud drive of the
 * signed-in account and what opens a picked drive file.
 */
using MSAppNS;
using MSAppNS.Cloud;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Common.ViewModels;
using MSAppNS.DialogServices;
using MSAppNS.MSConnect;
using MSAppNS.OfficeSuiteUrl;

namespace PDFEditorApp.ViewModels
{
    public class PDFExtraCloudFilesViewModelsFactory : IOpenFilesViewModelsFactory
    {
        public PDFExtraCloudFilesViewModelsFactory(IFileMenu fileMenu, string fileFilter, IOfficeSuiteUrlBuilder urlBuilder, IDialogsService dialogService,
            MSConnect msConnect, IRecoveryFilesManager recoveryFilesManager, Action<DriveFile> openDriveFile, IMobiDriveIntegration mobiDriveIntegration)
        {
            FileFilter = fileFilter;
            MobiDriveIntegration = mobiDriveIntegration;
            OpenDriveFile = openDriveFile;
        }

        public string FileFilter { get; }

        public IMobiDriveIntegration MobiDriveIntegration { get; }

        public Action<DriveFile> OpenDriveFile { get; }
    }
}
