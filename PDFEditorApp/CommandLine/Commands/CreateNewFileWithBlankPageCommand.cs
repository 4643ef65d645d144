/*
 * Creates a new document with a blank page of the given width and height, gated by the
 * locked-feature dialog for blank documents. If creation reports failure, the command window is
 * closed.
 */
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Results;
using PDFCommon;
using PDFCommon.CommandLine.Commands;
using System.Threading.Tasks;
using MSAppNS.LockedFeatures;
using MSAppNS.Utils.Analytics;
using System.Windows;

namespace PDFEditorApp.CommandLine.Commands
{
    public class CreateNewFileWithBlankPageCommand : CreateNewFileCommand
    {
        private readonly double width;
        private readonly double height;
        private readonly ILockedFeatureDialogService lockedFeatureDialogService;

        public CreateNewFileWithBlankPageCommand(PDFMainWindow window, double width, double height, ILockedFeatureDialogService lockedFeatureDialogService)
          : base(window)
        {
            this.width = width;
            this.height = height;
            this.lockedFeatureDialogService = lockedFeatureDialogService;
        }

        protected override Task Create()
        {
            var lockedFeatureResult = lockedFeatureDialogService.ShowLockedFeatureDialogIfNeeded("Create Blank Document", null, TriggeredBySource.Welcome);
           
            // The page is created only when no locked-feature dialog was displayed. If a dialog
            // was shown, the command ends without creating anything, even when the user chose to
            // continue.
            if(!lockedFeatureResult.IsDisplayed)
            {
                return this.Create(this.width, this.height);
            }
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// The returned task ends once the page exists, and carries any exception to the caller.
        /// </summary>
        private async Task Create(double width, double height)
        {
            // Creation goes through the application's main window, while the failure path closes
            // the window passed to the constructor.
            var result = await PDFApplication.MainWindow.CreateWithBlankPage(width, height);

            if (!result)
            {
                this.window.Close();
            }
        }
    }
}
