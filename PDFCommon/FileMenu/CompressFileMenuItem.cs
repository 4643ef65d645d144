/*
 * File-menu entry that saves a compressed copy of the document: it closes the menu and, past the
 * locked-feature check of compressing, sends CompressAndSaveAs to the main window, whose command
 * binding does the saving.
 */
using System.Windows;
using MSAppNS.Commands;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using Prism.Commands;

namespace PDFCommon.FileMenu
{
    public class CompressFileMenuItem : FileMenuItem
    {
        private readonly IFileMenu fileMenu;

        public CompressFileMenuItem(IFileMenu fileMenu)
            : base("Compress", "menuFileCompress", "miStartFileMenuCompress", "FileMenuItemCompress")
        {
            this.fileMenu = fileMenu;
        }

        /// <summary>
        /// As for printing, the menu closes first and the command runs in a later dispatcher pass.
        /// </summary>
        protected override void OnActivate()
        {
            fileMenu.Close();
            new PremiumFeatureCommand(new DelegateCommand(() => Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var window = Application.Current.MainWindow;
                if (PDFCommands.CompressAndSaveAs.CanExecute(null, window))
                    PDFCommands.CompressAndSaveAs.Execute(null, window);
            })), "Compress").Execute(null);
        }
    }
}
