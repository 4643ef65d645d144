/*
 * Immutable bundle of what the open-file dialog needs: the ExtraAction feature it was opened for,
 * recent files, the file menu, the URL builder, the recovery files manager and the event
 * aggregator. Every argument is stored unchecked.
 */
using MSAppNS.DialogServices;
using MSAppNS;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.OfficeSuiteUrl;
using Prism.Events;
using PDFEditorApp.ViewModels;

namespace PDFEditorApp.Dialogs.Parameters
{
    public class OpenDialogParameters : IDialogParameters
    {
        public OpenDialogParameters(ExtraAction feature, RecentFilesViewModel recentFilesViewModel,
            IFileMenu fileMenu, IOfficeSuiteUrlBuilder urlBuilder,
            IRecoveryFilesManager recoveryFilesManager, IEventAggregator messenger)
        {
            Feature = feature;
            RecentFilesViewModel = recentFilesViewModel;
            FileMenu = fileMenu;
            UrlBuilder = urlBuilder;
            RecoveryFilesManager = recoveryFilesManager;
            Messenger = messenger;
        }

        /// <summary>
        /// Any ExtraAction value is accepted, including None.
        /// </summary>
        public ExtraAction Feature { get; }
        public RecentFilesViewModel RecentFilesViewModel { get; }
        public IFileMenu FileMenu { get; }
        public IOfficeSuiteUrlBuilder UrlBuilder { get; }
        public IRecoveryFilesManager RecoveryFilesManager { get; }
        public IEventAggregator Messenger { get; }
    }
}
