/*
 * Runs EnableAppxDesktopShortcutsAsync from Windows10PackageShortcutsPolyfill once, blocking the
 * worker thread until it completes. Dispose has nothing to release.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Windows.Appx;

namespace QuareFen.Services.MicroServices
{
    public class Windows10PackageShortcutsPolyfillService : IService
    {
        private readonly ILogger logger;

        public Windows10PackageShortcutsPolyfillService(ILogger logger)
        {
            this.logger = logger;
        }

        public void Dispose()
        {
        }

        public void Run(CancellationToken cancellationToken)
        {
            logger.LogInfo("Windows10PackageShortcutsPolyfillService: Starting...");

            try
            {
                var polyfill = new Windows10PackageShortcutsPolyfill(logger);
                polyfill.EnableAppxDesktopShortcutsAsync(cancellationToken).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // Every exception, cancellation included, is logged and swallowed, so failures
                // never reach the executor, which records a successful run and does not retry.
                logger.LogError("Error while running EnableAppxDesktopShortcutsAsync:", ex);
            }

            logger.LogInfo("Windows10PackageShortcutsPolyfillService: Finished.");
        }
    }
}
