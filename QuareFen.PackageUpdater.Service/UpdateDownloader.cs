/*
 * Fetches the update server's installer description and returns it only when it passes validation,
 * is newer than both the running and the staged version, and names a main package or bundle URI.
 * Every other outcome returns null. The check runs synchronously, blocking on the async download.
 * Network failures are sorted by their inner exception and logged, and cancellation is logged as
 * information, so none of these reach the caller; any other exception does.
 */
using QuareFen.Core.Configuration;
using QuareFen.Packages;
using QuareFen.Windows;
using System.Net;
using System.Net.Sockets;

namespace QuareFen.PackageUpdater.Service;

internal class UpdateDownloader : IUpdateDownloader
{
    /// <summary>
    /// new Version() is 0.0, and Version compares by value, so a staged version of 0.0 is logged as
    /// "None".
    /// </summary>
    private static readonly Version NullVersion = new();
    private readonly IPackageUpdaterLogger logger;
    private readonly IAppInfoProvider appInfoProvider;
    private readonly IAppInstallerDownloader appInstallerDownloader;
    private readonly IPackageUpdateValidator packageUpdateValidator;
    private readonly IReadOnlyConfiguration configuration;
    private readonly IUpdateUriProvider packageUpdateUriProvider;

    public UpdateDownloader(
        IUpdateUriProvider packageUpdateUriProvider,
        IPackageUpdaterLogger logger,
        IAppInfoProvider appInfoProvider,
        IAppInstallerDownloader appInstallerDownloader,
        IPackageUpdateValidator packageUpdateValidator,
        IReadOnlyConfiguration configuration)
    {
        this.packageUpdateUriProvider = packageUpdateUriProvider;
        this.logger = logger;
        this.appInfoProvider = appInfoProvider;
        this.appInstallerDownloader = appInstallerDownloader;
        this.packageUpdateValidator = packageUpdateValidator;
        this.configuration = configuration;
    }

    public AppInstaller? CheckForPackageUpdate(Version currentVersion, Version stagedVersion, CancellationToken cancellationToken)
    {
        // Without a current package the method returns before touching configuration or the
        // network.
        if (!appInfoProvider.HasPackage)
        {
            logger.LogWarn("Current package is null, update check cannot proceed.");
            return null;
        }

        string applicationName = configuration[UpdateSettingsConfigKeys.ApplicationNameKeyName];
        Uri appInstallerPackageUri = packageUpdateUriProvider.GetUpdateUri(applicationName);
        logger.LogInfo($"Package update URL: {appInstallerPackageUri}");

        AppInstaller? appInstaller = null;

        try
        {
            logger.LogDebug("Starting download of app installer.");
            // Blocks the calling thread until the download completes or throws.
            AppInstaller appInstallerDownload = appInstallerDownloader.DownloadAsync(appInstallerPackageUri, cancellationToken).GetAwaiter().GetResult();
            logger.LogDebug("Download completed.");

            logger.LogDebug("Validating app installer.");
            // A false result skips the version checks entirely and only logs an error.
            bool isValidDownload = packageUpdateValidator.ValidatePackageUpdate(appInstallerDownload);

            if (isValidDownload)
            {
                Version upstreamAppVersion = appInstallerDownload.Version;

                var stagedVersionString = stagedVersion == NullVersion ? "None" : stagedVersion.ToString();
                logger.LogInfo($"Current version: {currentVersion}");
                logger.LogInfo($"Staged version: {stagedVersionString}");
                logger.LogInfo($"Upstream version: {upstreamAppVersion}");

                if (upstreamAppVersion > currentVersion && upstreamAppVersion > stagedVersion)
                {
                    // Either URI is enough; an update with neither is logged and dropped, so the
                    // method returns null.
                    if (appInstallerDownload.MainPackage?.Uri != null ||
                        appInstallerDownload.MainBundle?.Uri != null)
                    {
                        logger.LogInfo($"AppInstaller MainPackage URI: {appInstallerDownload.MainPackage?.Uri}");
                        logger.LogInfo($"AppInstaller MainBundle URI: {appInstallerDownload.MainBundle?.Uri}");
                        appInstaller = appInstallerDownload;
                        logger.LogInfo($"Found new update: {upstreamAppVersion}");
                    }
                    else
                    {
                        logger.LogWarn("Update was found but both MainPackage and MainBundle URIs are null.");
                    }
                }
            }
            else
            {
                logger.LogError("Package validation failed, skipping app installer.");
            }
        }
        catch (HttpRequestException httpRequestException)
        {
            // Only the inner exception type decides the log level: socket, timeout and web
            // failures are warnings, anything else is logged as an error. In every case null is
            // returned.
            if (httpRequestException.InnerException is SocketException socketException)
            {
                logger.LogWarn($"SocketException occurred. ErrorCode: {socketException.SocketErrorCode}, Message: {socketException.Message}");
            }
            else if (httpRequestException.InnerException is TaskCanceledException)
            {
                logger.LogWarn("Request timed out. Unable to download update.");
            }
            else if (httpRequestException.InnerException is WebException webException)
            {
                logger.LogWarn($"WebException occurred. Status: {webException.Status}, Message: {webException.Message}");
            }
            else
            {
                logger.LogError(httpRequestException);
            }
        }
        catch (OperationCanceledException)
        {
            logger.LogInfo("AppInstaller download was cancelled.");
        }

        // Non-null only when every check above passed.
        return appInstaller;
    }
}
