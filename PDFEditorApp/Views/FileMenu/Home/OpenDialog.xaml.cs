/*
 * File-open dialog whose submenu list cannot stay on a cloud storage or directory-browse option.
 * When such an item becomes selected, the list goes back to the last other selection. The window
 * also hides itself whenever it is disabled.
 */
using System.Windows;
using System.Windows.Controls;

namespace PDFEditorApp.Views.FileMenu.Home
{
    /// <summary>
    /// Interaction logic for OpenDialog.xaml
    /// </summary>
    public partial class OpenDialog : MSAppNS.TileWindow, MSAppNS.DialogServices.IDialogWindow
    {
        /// <summary>
        /// Index of the last selection that was not one of those options. It starts at -1, so a
        /// restore made before any such selection clears the selection.
        /// </summary>
        private int _lastSelectedIndex;

        public OpenDialog()
        {
            this.InitializeComponent();
            _lastSelectedIndex = -1;
        }

        private void RadListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex here raises SelectionChanged again. The restored item is not
            // one of those options, so the second pass only records the same index. For example,
            // with index 1 kept, picking the Dropbox item at index 4 sets SelectedIndex back to 1.
            if (ShouldRestoreLastSelectedIndex())
            {
                if (this.xRadListBoxSubMenu.Items.Count > 0)
                    this.xRadListBoxSubMenu.SelectedIndex = _lastSelectedIndex;
            }
            else
                _lastSelectedIndex = this.xRadListBoxSubMenu.SelectedIndex;
        }

        private bool ShouldRestoreLastSelectedIndex()
        {
            object selectedItem = this.xRadListBoxSubMenu.SelectedItem;
            // A null selection matches none of these types, so the method returns false and -1 is
            // recorded.
            if (selectedItem is MSAppNS.Controls.FileMenuWindow.Common.ViewModels.OneDriveOptionViewModel ||
                selectedItem is MSAppNS.Controls.FileMenuWindow.Common.ViewModels.DropboxOptionViewModel ||
                selectedItem is MSAppNS.Controls.FileMenuWindow.Common.ViewModels.DirectoryBrowseOptionViewModel ||
                selectedItem is MSAppNS.Controls.FileMenuWindow.Common.ViewModels.BoxDriveOptionViewModel ||
                selectedItem is MSAppNS.Controls.FileMenuWindow.Common.ViewModels.YandexDiskOptionViewModel ||
                selectedItem is MSAppNS.Controls.FileMenuWindow.Common.ViewModels.GoogleDriveOpitonViewModel ||
                selectedItem is MSAppNS.Controls.FileMenuWindow.Common.ViewModels.MyWorkDriveOptionViewModel)
            {
                return true;
            }
            return false;
        }

        private void TileWindow_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The window is hidden rather than closed, so the instance stays alive while disabled.
            if ((bool)e.NewValue == false)
                this.Hide();
        }
    }
}
