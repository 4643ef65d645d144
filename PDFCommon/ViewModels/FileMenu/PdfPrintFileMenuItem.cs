/*
 * Gates the file menu's Print page on the document's permission to print and create signatures.
 * With the permission, the usual print page opens. Without it, the file menu closes and the main
 * window's print dialog command is queued on the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using QuareFen.Telemetry;
using MSAppNS.AppMode;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.Utils.Analytics;
using MSAppNS.ViewModels;
using PDFCommon.Utils;
using PermissionType = PDF.Controls.Permissions;

namespace PDFCommon.ViewModels.FileMenu
{
    internal class PdfPrintFileMenuItem : PrintFileMenuItem
    {
        public PdfPrintFileMenuItem(IFileMenu fileMenu, IApplicationMode applicationMode, INavigationAnalyticsTracker navigationAnalyticsTracker, 
            Func<MSAppNS.FileMenuPrintViewModel> fileMenuPrintFactory)
            : base(fileMenu, applicationMode, navigationAnalyticsTracker, fileMenuPrintFactory)
        {
        }

        protected override void OnActivate()
        {
            // Returning here keeps the fallback below from also running when the permitted path is
            // taken.
            if (PasswordUtils.HasPermissions(PermissionType.PrintAndCreateSignature))
            {
                base.OnActivate();
                return;
            }

            // The menu closes first, and the print command is queued instead of run inline, so it
            // runs after this activation call returns.
            fileMenu.Close();
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // If there is no main window, or its DataContext is not an OfficeWindowViewModel,
                // nothing happens.
                if (MSAppNS.MSApplication.Current.MainWindow?.DataContext is OfficeWindowViewModel officeWindowViewModel)
                    officeWindowViewModel.OpenPrintDialogCommand.Execute(null);
            });
        }
    }
}
