/*
 * Stand-in for the maker's backstage file menu window (MSAppNS.FileMenuWindowViewModel) and the
 * pages' parts the editor builds on (MSAppNS.Controls.FileMenuWindow.*, Save As' formats): the
 * menu's pages in the factory's order, going to a page, back and close; the about page's
 * libraries; the open page and its storage options.
 */
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using MSAppNS.AppMode;
using MSAppNS.Cloud;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.Controls.FileMenuWindow.Common.ViewModels;
using MSAppNS.DialogServices;
using MSAppNS.EventArguments;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using OfficeSuite.Settings;
using Prism.Mvvm;

namespace MSAppNS
{
    /// <summary>
    /// The file menu: its pages are the factory's, in Arrange's order, each built when first shown.
    /// Going to a page deactivates the one shown, and going to the page shown does nothing; Back
    /// returns to the page before, and closes the menu when there is none. Deactivating the menu
    /// leaves no page shown and no page to go back to.
    /// </summary>
    public class FileMenuWindowViewModel : BindableBase, IFileMenu
    {
        private readonly Dictionary<string, Func<IFileMenuItem>> factories;
        private readonly Dictionary<string, IFileMenuItem> items = new();
        private readonly Stack<string> history = new();
        private IFileMenuItem selectedMenuItem;
        private bool isBackEnabled = true;

        public FileMenuWindowViewModel(IFileMenuItemsFactory itemsFactory, IApplicationMode applicationMode, bool activateFirstItem)
        {
            factories = itemsFactory.Get(this);
            MenuKeys = itemsFactory.Arrange().Where(factories.ContainsKey).ToList();
            BackCommand = new RelayCommand(Back);
            if (activateFirstItem && MenuKeys.Count > 0)
                ActivateFileMenu(MenuKeys[0]);
        }

        public event EventHandler CloseRequested;

        public IReadOnlyList<string> MenuKeys { get; }

        public IFileMenuItem SelectedMenuItem
        {
            get => selectedMenuItem;
            private set => SetProperty(ref selectedMenuItem, value);
        }

        public ICommand BackCommand { get; }

        public void ActivateFileMenu(string key, bool disableBackCommand = false, IFileMenuItemParameters parameters = null)
        {
            if (!factories.TryGetValue(key, out var factory))
                return;

            if (!items.TryGetValue(key, out var item))
                items[key] = item = factory();

            if (ReferenceEquals(SelectedMenuItem, item))
                return;

            if (SelectedMenuItem != null)
            {
                history.Push(SelectedMenuItem.Key);
                SelectedMenuItem.Deactivate();
            }

            isBackEnabled = !disableBackCommand;
            SelectedMenuItem = item;
            item.Activate();
        }

        public void OnFileMenuDeactivated()
        {
            SelectedMenuItem?.Deactivate();
            SelectedMenuItem = null;
            history.Clear();
        }

        public void Close()
        {
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        private void Back()
        {
            if (isBackEnabled && history.Count > 0)
            {
                var previous = history.Pop();
                SelectedMenuItem?.Deactivate();
                SelectedMenuItem = items[previous];
                SelectedMenuItem.Activate();
            }
            else
            {
                Close();
            }
        }

        private sealed class RelayCommand(Action execute) : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter) => execute();
        }
    }
}

namespace MSAppNS.Controls.FileMenuWindow
{
    /// <summary>
    /// What the caller hands a page it opens.
    /// </summary>
    public interface IFileMenuItemParameters
    {
    }
}

namespace MSAppNS.Controls.Dialogs.DialogContents
{
    /// <summary>
    /// The file formats the Save As page offers, the suite's common set.
    /// </summary>
    public class CommonSaveExtension : MSAppNS.Controls.FileMenuWindow.SaveAs.ViewModels.ISaveExtension
    {
    }
}

namespace MSAppNS.Controls.FileMenuWindow.About
{
    /// <summary>
    /// One group of third-party libraries: where its list came from, and their names.
    /// </summary>
    public class LibsUsed(Uri source, IReadOnlyList<string> libraries)
    {
        public Uri Source { get; } = source;

        public IReadOnlyList<string> Libraries { get; } = libraries;
    }

    public interface ILibrariesUsedProvider
    {
        IEnumerable<LibsUsed> Provide();
    }

    public static class LibrariesUsedGenerator
    {
        /// <summary>
        /// Reads a list of libraries from an XML resource (each element's Name attribute); a
        /// resource that is not there gives an empty list.
        /// </summary>
        public static LibsUsed LoadLibrariesXmlResource(Uri resourceUri)
        {
            var names = new List<string>();
            try
            {
                var resource = Application.GetResourceStream(resourceUri);
                if (resource != null)
                {
                    using var stream = resource.Stream;
                    names.AddRange(XDocument.Load(stream).Descendants().Select(e => (string)e.Attribute("Name")).Where(n => n != null));
                }
            }
            catch (System.IO.IOException)
            {
            }

            return new LibsUsed(resourceUri, names);
        }
    }
}

namespace MSAppNS.Controls.FileMenuWindow.Common.ViewModels
{
    /// <summary>
    /// Builds the view models that list a storage's files.
    /// </summary>
    public interface IOpenFilesViewModelsFactory
    {
    }

    public class OfficeSuiteDriveOptionViewModel
    {
    }

    public class OneDriveOptionViewModel
    {
    }

    public class DropboxOptionViewModel
    {
    }

    public class DirectoryBrowseOptionViewModel
    {
    }

    public class BoxDriveOptionViewModel
    {
    }

    public class YandexDiskOptionViewModel
    {
    }

    public class GoogleDriveOpitonViewModel
    {
    }

    public class MyWorkDriveOptionViewModel
    {
    }
}

namespace MSAppNS.Controls.FileMenuWindow.Open.ViewModels
{
    /// <summary>
    /// The open page: the recent files, and the storages to open from; SelectedItem is the one
    /// picked. The cloud storages' lists come from the factory CreateCloudFilesFactory gives.
    /// </summary>
    public class FileMenuOpenViewModel : BindableBase
    {
        protected readonly IFileMenu _fileMenu;
        protected readonly string _fileFilter;
        protected readonly IOfficeSuiteUrlBuilder _urlBuilder;
        protected readonly IDialogsService _dialogService;
        protected readonly IMobiDriveIntegration _telreZoIntegration;
        private object selectedItem;

        public FileMenuOpenViewModel(IFileMenu fileMenu, RecentFilesViewModel recentFilesViewModel, IOfficeSuiteUrlBuilder urlBuilder,
            FileDialogStore lastUsedFileStore, IRecoveryFilesManager recoveryFilesManager, Action<DriveFile> openDriveFile,
            Action<string> openLocalFile, Action<string> openFileFromDirectory, ISharedSettingsRepository sharedSettingsRepository,
            string fileFilter, IMobiDriveIntegration telreZoIntegration)
        {
            _fileMenu = fileMenu;
            _fileFilter = fileFilter;
            _urlBuilder = urlBuilder;
            _telreZoIntegration = telreZoIntegration;
            _dialogService = CommonServiceLocator.ServiceLocator.IsLocationProviderSet
                ? CommonServiceLocator.ServiceLocator.Current.GetInstance<IDialogsService>()
                : null;
            RecentFiles = recentFilesViewModel;
            CloudFilesFactory = CreateCloudFilesFactory(recoveryFilesManager, openDriveFile);
        }

        public RecentFilesViewModel RecentFiles { get; }

        public IOpenFilesViewModelsFactory CloudFilesFactory { get; }

        public object SelectedItem
        {
            get => selectedItem;
            set => SetProperty(ref selectedItem, value);
        }

        /// <summary>
        /// Whether a change of the signed-in user reloads the picked storage.
        /// </summary>
        protected virtual bool ShouldUpdateSelectedViewModel(UserInfoArgs e) => false;

        protected virtual IOpenFilesViewModelsFactory CreateCloudFilesFactory(IRecoveryFilesManager recoveryFilesManager, Action<DriveFile> openDriveFile) => null;
    }
}
