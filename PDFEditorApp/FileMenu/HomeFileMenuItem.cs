/*
 * Extends the shared file menu Home item with a features list and clipboard relaying for the PDF
 * editor. The constructor hands nearly every dependency to the base class and keeps only the
 * features list, the Prism event aggregator and the navigation tracker. While the item is active,
 * each clipboard change is republished as a ClipboardContentChangedEvent, so other parts of the
 * app hear of it without watching the clipboard themselves. Activation also records which
 * page-view tab is shown.
 */
using System;
using System.Reflection;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.GalleTraPromo;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Home;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.DialogServices;
using MSAppNS.MSConnect;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using PDFEditorApp.PubSubEvents;
using PDFEditorApp.ViewModels;
using Prism.Events;

namespace PDFEditorApp.FileMenu
{
    public class HomeFileMenuItem : MSAppNS.Controls.FileMenuWindow.ViewModels.HomeFileMenuItem
    {
        private readonly IEventAggregator messenger;
        private readonly INavigationAnalyticsTracker navigationAnalyticsTracker;

        /// <summary>
        /// appId goes to the base after loyaltyPromoStateManager, not in its position here, and
        /// featuresListViewModel, messenger and navigationAnalyticsTracker are not passed to the
        /// base at all.
        /// </summary>
        public HomeFileMenuItem(
            RecentFilesViewModel recentFilesViewModel,
            IFileMenuHomeScreenNew newFileViewModel,
            Top10SharedWithMeFilesViewModel sharedWithMeFilesViewModel,
            IDialogsService dialogsService,
            IMSConnectService msConnect,
            IDispatcher dispatcher,
            Action<string> openFileFromDirectory,
            FileDialogStore lastUsedDocumentStore,
            IFileMenu fileMenu,
            IGA4Analytics ga4Analytics,
            IApplicationMode applicationMode,
            IOfficeSuiteUrlBuilder urlBuilder,
            string appId,
            FeaturesListViewModel featuresListViewModel,
            IEventAggregator messenger,
            ILoyaltyPromoConfigProvider loyaltyPromoConfigProvider,
            IUriOpener uriOpener,
            LoyaltyPromoStateManager loyaltyPromoStateManager,
            Func<UserInfo> currentUserFactory,
            IDeviceIdService deviceIdService,
            INavigationAnalyticsTracker navigationAnalyticsTracker)
            : base(recentFilesViewModel, newFileViewModel, sharedWithMeFilesViewModel, dialogsService, msConnect, dispatcher, openFileFromDirectory,
                lastUsedDocumentStore, fileMenu, ga4Analytics, applicationMode, urlBuilder, loyaltyPromoConfigProvider, uriOpener, loyaltyPromoStateManager, appId,
                currentUserFactory, deviceIdService)
        {
            FeaturesListViewModel = featuresListViewModel;
            this.messenger = messenger;
            this.navigationAnalyticsTracker = navigationAnalyticsTracker;
        }

        protected override void OnActivate()
        {
            // Tags the page view as the Home tab of FileMenu before the base activation runs.
            navigationAnalyticsTracker.SetPageViewTab("FileMenu", "Home");

            // Each activation adds one handler, so this must stay paired with the removal in
            // OnDeactivate; an extra subscription would publish the event twice for one clipboard
            // change.
            ClipboardMonitor.OnClipboardChange += ClipboardContentChanged;
            base.OnActivate();
        }

        protected override void OnDeactivate()
        {
            ClipboardMonitor.OnClipboardChange -= ClipboardContentChanged;
            base.OnDeactivate();
        }

        private void ClipboardContentChanged()
        {
            // The event carries no payload, so it only signals that a change happened.
            messenger.GetEvent<ClipboardContentChangedEvent>().Publish();
        }

        public FeaturesListViewModel FeaturesListViewModel { get; }
    }
}
