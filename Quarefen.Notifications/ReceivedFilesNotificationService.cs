/*
 * Watches folders for files that arrive in them, created or renamed into place as downloads
 * finish, and shows a ReceivedFilesNotification with the file's name and folder for each one whose
 * extension is supported and not ignored; a newer file replaces the popup on screen. Open hands
 * the file to the module that takes its type and closes the popup; close only closes it. Derived
 * classes decide the extensions, the module and how a file is opened, and may add to Initialize
 * and DisposeAll.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using MSAppNS.TagManager.Providers.ReceivedFilesNotification;
using MSAppNS.Utils.Analytics;
using Prism.Commands;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Modules;

namespace Quarefen.Notifications
{
    public abstract class ReceivedFilesNotificationService : CustomNotificationService
    {
        private readonly IReadOnlyCollection<string> folderPaths;
        private readonly ILogger logger;
        private readonly List<FileSystemWatcher> watchers = new List<FileSystemWatcher>();
        private ReceivedFilesNotification activeNotification;

        protected ReceivedFilesNotificationService(IReadOnlyCollection<string> folderPaths, ILogger logger, IGA4Analytics ga4Analytics,
            IReceivedFilesNotificationConfigProvider configProvider, double marginBottom = 16, double marginRight = 20)
            : base(marginBottom, marginRight)
        {
            this.folderPaths = folderPaths;
            this.logger = logger;
        }

        public Task Start()
        {
            Initialize();

            foreach (string folderPath in folderPaths)
            {
                var watcher = new FileSystemWatcher(folderPath);
                watcher.Created += (sender, e) => OnFileArrived(e.FullPath);
                watcher.Renamed += (sender, e) => OnFileArrived(e.FullPath);
                watcher.EnableRaisingEvents = true;
                watchers.Add(watcher);
            }

            return Task.CompletedTask;
        }

        public void Stop()
        {
            DisposeAll();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void DisposeAll()
        {
            watchers.ForEach(watcher => watcher.Dispose());
            watchers.Clear();
        }

        protected override void HideNotification(CustomNotification notification)
        {
            base.HideNotification(notification);
            if (notification == activeNotification)
                activeNotification = null;
        }

        private void OnFileArrived(string fullPath)
        {
            string extension = Path.GetExtension(fullPath);
            if (!IsSupportedExtension(extension) || ShouldIgnoreExtension(extension))
                return;

            logger.LogInfo($"Received file {fullPath}");
            // The watcher reports on a pool thread; the popup is a WPF control of the UI thread.
            Application.Current.Dispatcher.InvokeAsync(() => ShowReceivedFile(fullPath, extension));
        }

        private void ShowReceivedFile(string fullPath, string extension)
        {
            HideNotification(activeNotification);

            var notification = new ReceivedFilesNotification { FullPath = fullPath };
            notification.OpenCommand = new DelegateCommand(() =>
            {
                OpenLocalFile(fullPath, GetModuleByFileType(extension));
                HideNotification(notification);
            });
            notification.CloseCommand = new DelegateCommand(() => HideNotification(notification));

            activeNotification = notification;
            ShowNotification(notification);
        }

        protected abstract bool IsSupportedExtension(string fileExtension);

        protected abstract bool ShouldIgnoreExtension(string extension);

        protected abstract Modules GetModuleByFileType(string extension);

        protected abstract void OpenLocalFile(string fullPath, Modules module);
    }
}
