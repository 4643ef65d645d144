/*
 * Open-dialog view model that reuses the base file-menu open behaviour and changes only two hooks.
 * One decides when a user-info change should refresh the selected option. The other chooses which
 * factory builds the cloud file view models. The constructor hands its arguments to the base.
 */
using MSAppNS;
using MSAppNS.Cloud;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Common.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Open.ViewModels;
using MSAppNS.EventArguments;
using MSAppNS.FileOpening;
using MSAppNS.MSConnect;
using MSAppNS.OfficeSuiteUrl;
using Prism.Events;
using OfficeSuite.Settings;
using System;

namespace PDFEditorApp.ViewModels
{
    public class OpenDialogOptionVisitorViewModel : FileMenuOpenViewModel
    {
        public OpenDialogOptionVisitorViewModel(IFileMenu fileMenu, RecentFilesViewModel recentFilesViewModel,
            IEventAggregator messenger, IOfficeSuiteUrlBuilder urlBuilder,
            FileDialogStore lastUsedFileStore, MSAppNS.IRecoveryFilesManager recoveryFilesManager,
            Action<DriveFile> openDriveFile, Action<string> openLocalFile,
            Action<string> openFileFromDirectory, ISharedSettingsRepository sharedSettingsRepository, string fileFilter, IMobiDriveIntegration telreZoIntegration)
            : base(fileMenu, recentFilesViewModel, urlBuilder, lastUsedFileStore, recoveryFilesManager, openDriveFile, openLocalFile, openFileFromDirectory, sharedSettingsRepository, fileFilter, telreZoIntegration)
        {
        }

        /// <summary>
        /// Returns true only while the selected item is an OfficeSuiteDriveOptionViewModel and the
        /// file menu is on its Open or Home page. A null selected menu item gives false. For
        /// example, the drive option with menu Id "Recent" gives false.
        /// </summary>
        protected override bool ShouldUpdateSelectedViewModel(UserInfoArgs e)
        {
            return this.SelectedItem is OfficeSuiteDriveOptionViewModel &&
                _fileMenu.SelectedMenuItem != null &&
                ((_fileMenu.SelectedMenuItem.Id == "Open") || (_fileMenu.SelectedMenuItem.Id == "Home"));
        }
        protected override IOpenFilesViewModelsFactory CreateCloudFilesFactory(MSAppNS.IRecoveryFilesManager recoveryFilesManager, Action<DriveFile> openDriveFile)
        {
            // Cloud listings use PDFExtraCloudFilesViewModelsFactory instead of the base factory.
            // It is built from the base's fields plus the MSConnect singleton.
            return new PDFExtraCloudFilesViewModelsFactory(_fileMenu, _fileFilter, _urlBuilder, _dialogService, MSConnect.Instance, recoveryFilesManager, openDriveFile, _telreZoIntegration);
        }
    }
}
