/*
 * Defines the Create file-menu entry by passing its name, automation id, title resource key and
 * icon resource key to FileMenuItem. It exposes the application mode for binding. When activated,
 * it runs the base behaviour and then records a page view for the FileMenu Home tab.
 */
using MSAppNS.AppMode;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.Utils.Analytics;

namespace PDFEditorApp.ViewModels
{
    public class FileCreateViewModel : FileMenuItem
    {
        private const string CreateAutomationId = "menuFileCreate";
        private const string CreateTitleResourceKey = "miStartFileMenuCreate";
        private const string CreateIconResourceKey = "FileMenuItemCreate";
        private readonly INavigationAnalyticsTracker navigationAnalyticsTracker;

        public FileCreateViewModel(IFileMenu fileMenu, IApplicationMode applicationMode, INavigationAnalyticsTracker navigationAnalyticsTracker)
            : base("Create", CreateAutomationId, CreateTitleResourceKey, CreateIconResourceKey)
        {
            this.navigationAnalyticsTracker = navigationAnalyticsTracker;
            ApplicationMode = applicationMode;
        }

        public IApplicationMode ApplicationMode { get; }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Runs after base.OnActivate, so the base activation finishes before the view is
            // tracked.
            navigationAnalyticsTracker.SetPageViewTab("FileMenu", "Home");
        }
    }
}
