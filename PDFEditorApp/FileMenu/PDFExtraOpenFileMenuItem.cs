/*
 * Defines the open-file menu item for the PDF editor. It forwards every constructor dependency
 * unchanged to OpenFileMenuItem and appends one fixed resource key as the last base argument.
 */
using QuareFen.MSConnect;
using MSAppNS;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs.DialogContents;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.Utils.Analytics;
using OfficeSuite;
using Prism.Events;
using System;

namespace PDFEditorApp.FileMenu
{
    public class PDFExtraOpenFileMenuItem : OpenFileMenuItem
    {
        /// <summary>
        /// Its only use is as the final argument of the base constructor call. Changing the string
        /// changes which resource the base looks up.
        /// </summary>
        private const string OpenIconResourceKey = "FileMenuItemOpen";

        /// <summary>
        /// The body is empty, so all behaviour comes from the base. Its arguments are supplied by
        /// PdfExtraFileMenuItemsFactory.Get for the "Open" entry.
        /// </summary>
        public PDFExtraOpenFileMenuItem(IFileMenu fileMenu, IRecoveryFilesManager recoveryFilesManager,
            IOfficeSuiteUrlBuilder urlBuilder, RecentFilesViewModel recentFilesViewModel,
            Action<string> openFileFromDirectory, string filter, IMobiDriveIntegration mobiDriveIntegration,
            IMSConnectService msConnectService, IFunctionalitySupport functionalitySupport, IEventAggregator eventAggregator,
            INavigationAnalyticsTracker navigationAnalyticsTracker) : base(fileMenu, recoveryFilesManager, urlBuilder,
            recentFilesViewModel, openFileFromDirectory, filter, mobiDriveIntegration, msConnectService,
            functionalitySupport, eventAggregator, navigationAnalyticsTracker, OpenIconResourceKey)
        {
        }
    }
}
