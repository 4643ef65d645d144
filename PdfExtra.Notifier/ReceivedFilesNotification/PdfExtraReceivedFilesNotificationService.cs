/*
 * Specializes the base received-files notification service for this product. Only extensions
 * accepted by IsSupportedPdfExtraExtension count, every file maps to the PDFExtra module, and
 * files are opened through Runner. It also holds a named system-wide event from initialization
 * until DisposeAll.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Modules;
using MSAppNS.InstanceRunner;
using MSAppNS.TagManager.Providers.ReceivedFilesNotification;
using MSAppNS.Utils.Analytics;
using System.Collections.Generic;
using System.Threading;
using Quarefen.Notifications;

namespace PdfExtra.Notifier.ReceivedFilesNotification
{
    public class PdfExtraReceivedFilesNotificationService : ReceivedFilesNotificationService
    {
        private EventWaitHandle? eventHandle;

        public PdfExtraReceivedFilesNotificationService(
            IReadOnlyCollection<string> folderPaths,
            ILogger logger,
            IGA4Analytics ga4Analytics,
            IReceivedFilesNotificationConfigProvider configProvider)
            : base(folderPaths, logger, ga4Analytics, configProvider)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Created signaled and manual-reset under a fixed name; if another process already
            // created it, this opens the same event, so other processes can find it by name while
            // any handle is open.
            eventHandle = new EventWaitHandle(true, EventResetMode.ManualReset, "PDFExtraHandlesDownloadNotificationsEvent");
        }

        protected override void DisposeAll()
        {
            base.DisposeAll();

            // Cleared after disposal so a repeated DisposeAll does nothing more.
            eventHandle?.Dispose();
            eventHandle = null;
        }

        protected override bool IsSupportedExtension(string fileExtension)
        {
            return ApplcationsExtensions.OfficeSuiteApplications.IsSupportedPdfExtraExtension(fileExtension);
        }

        protected override bool ShouldIgnoreExtension(string extension)
        {
            // Returns false for every extension, so this service never asks for one to be ignored.
            return false;
        }

        protected override Modules GetModuleByFileType(string extension)
        {
            return Modules.PDFExtra;
        }

        protected override void OpenLocalFile(string fullPath, Modules module)
        {
            Runner.OpenLocalFileFromNotification(fullPath, module);
        }
    }
}
