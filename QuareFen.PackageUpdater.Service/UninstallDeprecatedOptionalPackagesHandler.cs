/*
 * Removes optional packages that the update server no longer offers, as one step of the update
 * state flow. Handle first stores the time of the first uninstall attempt, so repeated calls keep
 * measuring from that same moment, and asks the shutdown guard whether it may go on. It then
 * downloads the installer description for the configured application and asks IAppInfoProvider
 * which installed optional packages are deprecated. It removes them through the Windows package
 * catalog, blocking until the removal ends. When none are found it clears the staged package date
 * instead. Apart from the early guard exit, every path ends by putting the context back into the
 * check-for-update state.
 */
using QuareFen.Core.Configuration;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Packages;
using QuareFen.Telemetry;
using QuareFen.Windows;
using Windows.ApplicationModel;

namespace QuareFen.PackageUpdater.Service;

internal class UninstallDeprecatedOptionalPackagesHandler : IUninstallDeprecatedOptionalPackagesHandler
{
    private readonly TimeProvider timeProvider;
    private readonly ILogger logger;
    private readonly IUpdateUriProvider packageUpdateUriProvider;
    private readonly IAppInstallerDownloader appInstallerDownloader;
    private readonly IAppInfoProvider appInfoProvider;
    private readonly IPackageContainerShutdownGuard packageContainerShutdownGuard;
    private readonly IPackageUpdateRepository packageUpdateRepository;
    private readonly IReadOnlyConfiguration configuration;
    private readonly ITelemetry telemetry;

    public UninstallDeprecatedOptionalPackagesHandler(
        TimeProvider timeProvider,
        ILogger logger,
        IUpdateUriProvider packageUpdateUriProvider,
        IAppInstallerDownloader appInstallerDownloader,
        IAppInfoProvider appInfoProvider,
        IPackageContainerShutdownGuard packageContainerShutdownGuard,
        IPackageUpdateRepository packageUpdateRepository,
        IReadOnlyConfiguration configuration,
        ITelemetry telemetry)
    {
        this.timeProvider = timeProvider;
        this.logger = logger;
        this.packageUpdateUriProvider = packageUpdateUriProvider;
        this.appInstallerDownloader = appInstallerDownloader;
        this.appInfoProvider = appInfoProvider;
        this.packageContainerShutdownGuard = packageContainerShutdownGuard;
        this.packageUpdateRepository = packageUpdateRepository;
        this.configuration = configuration;
        this.telemetry = telemetry;
    }

    public void Handle(PackageUpdateContext context, CancellationToken cancellationToken)
    {
        // Example: a first run at 10:00 finds nothing stored and uses 10:00; a later run at 12:00
        // reads back 10:00, so the guard always gets the original time.
        DateTimeOffset firstUninstallAttemptDateTime = GetFirstUninstallAttemptDateTime();
        // After the first call this writes back the value just read, leaving the stored date
        // unchanged.
        packageUpdateRepository.WriteFirstUninstallAttemptDate(firstUninstallAttemptDateTime);

        // This return comes before the try, so the finally block's state change does not run and
        // the context keeps its current state.
        if (!packageContainerShutdownGuard.CanShutdownSafely(firstUninstallAttemptDateTime))
        {
            return;
        }

        PackageCatalogRemoveOptionalPackagesResult? result = null;

        try
        {
            // appManifest file does not contain a meta tag with the name of the application. For that reason it is read from the config.
            string applicationName = configuration[UpdateSettingsConfigKeys.ApplicationNameKeyName];
            Uri updateUri = packageUpdateUriProvider.GetUpdateUri(applicationName);
            AppInstaller? appInstaller = appInstallerDownloader.DownloadAsync(updateUri, cancellationToken).GetAwaiter().GetResult();

            var deprecatedOptionalPackages = appInfoProvider.GetDeprecatedOptionalPackages(appInstaller);

            // A null or empty list takes the else branch.
            if (deprecatedOptionalPackages?.Any() == true)
            {
                string message = $"Uninstall of the following deprecated optional packages has started {string.Join(',', deprecatedOptionalPackages.Select(p => p.FamilyName))}. On success the process will restart.";
                logger.LogInfo(message);
                telemetry.SendMessage(message, SeverityLevel.Information);

                PackageCatalog packageCatalog = PackageCatalog.OpenForCurrentPackage();
                var task = Task.Run(() => packageCatalog.RemoveOptionalPackagesAsync(
                    deprecatedOptionalPackages.Select(dop => dop.FamilyName)).AsTask().GetAwaiter().GetResult(), cancellationToken);

                // Cancelling the token ends this wait with an OperationCanceledException, which
                // the empty catch below swallows.
                task.Wait(cancellationToken);
                result = task.Result;
            }
            else
            {
                packageUpdateRepository.ClearStagedPackageDate();
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (HttpRequestException httpEx)
        {
            logger.LogError(httpEx);
        }
        finally
        {
            // This runs after success, cancellation, a logged HttpRequestException, and also
            // before any other exception leaves the method.
            context.SetCheckForUpdateState();

            if (result?.ExtendedError != null)
            {
                logger.LogError($"Optional packages uninstall failed.\n ExtendedError Message: {result?.ExtendedError?.Message}");
            }
        }
    }

    /// <summary>
    /// Returns the stored first-attempt date, or the current UTC time from the TimeProvider when
    /// none is stored yet.
    /// </summary>
    private DateTimeOffset GetFirstUninstallAttemptDateTime()
    {
        if (!packageUpdateRepository.TryReadFirstUninstallAttemptDate(out DateTimeOffset firstUninstallAttemptDateTime))
        {
            firstUninstallAttemptDateTime = timeProvider.GetUtcNow();
        }

        return firstUninstallAttemptDateTime;
    }
}
