/*
 * Adapts the shared Info page of the file menu for PDF documents. The constructor only forwards
 * its dependencies to the base item. The override builds the Info view model from fields held by
 * the base class, passing the caller's document factory through and fixing the last argument to
 * false.
 */
using QuareFen.Telemetry;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Cloud;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Info;
using MSAppNS.Controls.FileMenuWindow.SaveAs.ViewModels;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.DialogServices;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.RecentFiles;
using MSAppNS.Services;
using MSAppNS.Utils.Analytics;
using MSAppNS.ViewModels;
using PDFCommon.ViewModels.FileMenu;
using System;
using QuareFen.MSConnect;

namespace PDFCommon.ViewModels.FileMenu
{
    public class PdfInfoFileMenuItem : InfoFileMenuItem
	{
		/// <summary>
		/// The parameters are forwarded in the order the base expects, which differs from this
		/// signature: recoveryFilesManager goes before urlBuilder.
		/// </summary>
		public PdfInfoFileMenuItem(IFileMenu fileMenu, IMSConnectService msConnect, IOfficeSuiteUrlBuilder urlBuilder, Prism.Events.IEventAggregator messenger, 
            IRecoveryFilesManager recoveryFilesManager, ProfileImages profileImageCache, IApplicationMode applicationMode, 
            INavigationAnalyticsTracker navigationAnalyticsTracker, IDialogsService dialogsService)
            : base(fileMenu, msConnect, recoveryFilesManager, urlBuilder, messenger, profileImageCache, applicationMode, navigationAnalyticsTracker, dialogsService)
		{
		}

        protected override InfoViewModel CreateInfoViewModel(Func<OfficeDocumentViewModel> documentVmFactory)
        {
            // fileLocationFactory is not a constructor parameter here, so it and the other fields
            // come from the base item's own state.
            return new InfoViewModel(messenger, fileLocationFactory, msConnect, recoveryFilesManager, profileImages, applicationMode, dialogsService, documentVmFactory, false);
        }
    }
}
