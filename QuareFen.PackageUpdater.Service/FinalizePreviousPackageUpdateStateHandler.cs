/*
 * Runs once at the start of the update cycle to wrap up whatever the previous run left behind. If
 * a first uninstall attempt date was recorded, it clears it and downloads the installer
 * description once, to log whether deprecated optional packages are still installed. It then
 * compares the running version with the last one stored. On a change it clears the staged-package
 * date and may relaunch the app. It logs an upgrade or downgrade, and sends a toast only when the
 * major or minor part changed. The running version is always stored, and the context always moves
 * on to checking for updates.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using QuareFen.Core.Configuration;
using QuareFen.Packages;
using QuareFen.Windows;

namespace QuareFen.PackageUpdater.Service;

class FinalizePreviousPackageUpdateStateHandler : IFinalizePreviousPackageUpdateStateHandler
{
    private readonly IUpdateUriProvider packageUpdateUriProvider;
    private readonly IPackageUpdateRepository packageUpdateRepository;
    private readonly IAppInstallerDownloader appInstallerDownloader;
    private readonly INotificationsSender notificationsSender;
    private readonly IPackageUpdaterLogger logger;
    private readonly IAppInfoProvider appInfoProvider;
    private readonly IReadOnlyConfiguration configuration;
    private readonly IAppLauncher appLauncher;

    public FinalizePreviousPackageUpdateStateHandler(IUpdateUriProvider packageUpdateUriProvider,
        IPackageUpdateRepository packageUpdateRepository, IAppInstallerDownloader appInstallerDownloader,
        INotificationsSender notificationsSender, IPackageUpdaterLogger logger, IAppInfoProvider appInfoProvider,
        IReadOnlyConfiguration configuration, IAppLauncher appLauncher)
    {
        this.packageUpdateUriProvider = packageUpdateUriProvider;
        this.packageUpdateRepository = packageUpdateRepository;
        this.appInstallerDownloader = appInstallerDownloader;
        this.notificationsSender = notificationsSender;
        this.logger = logger;
        this.appInfoProvider = appInfoProvider;
        this.configuration = configuration;
        this.appLauncher = appLauncher;
    }

    public void Handle(PackageUpdateContext context, CancellationToken cancellationToken)
    {
        // This value is only an out target; nothing after the read uses it.
        var firstAttemptDateTime = new DateTimeOffset();
        // Stays null if nothing was stored or an exception fires before the read, so the finally
        // block still records the current version.
        Version lastKnownVersion = null;
        var currentVersion = appInfoProvider.GetAppVersion();
        try
        {
            // Process the first time we successfully register the new update. Only in this case
            // that we remove the log about first update attempt date.
            if (packageUpdateRepository.TryReadFirstUninstallAttemptDate(out firstAttemptDateTime))
            {
                // Cleared before the download, so the deprecated-package check runs at most once
                // per recorded date, even when the download fails.
                packageUpdateRepository.ClearFirstUninstallAttemptDate();

                // Only call the service once in case that it has been force uninstalled to try uninstalling
                // deprecated optional packages
                try
                {
                    var update = configuration["UpdateSettings:ApplicationName"];
                    // Blocks on the download. Any failure is logged here, so the version
                    // comparison below still runs.
                    var appInstaller = appInstallerDownloader
                     .DownloadAsync(packageUpdateUriProvider.GetUpdateUri(update), cancellationToken).GetAwaiter().GetResult();
                    // Lists optional packages still installed that the installer no longer names;
                    // empty means every deprecated one is gone.
                    var deprecatedOptionalPackages = appInfoProvider.GetDeprecatedOptionalPackages(appInstaller);
                    if (deprecatedOptionalPackages == null || !deprecatedOptionalPackages.Any())
                    {
                        logger.LogInfo($"Uninstall of deprecated optional packages completed succesfully");
                    }
                    else
                    {
                        logger.LogInfo($"Uninstall of deprecated optional packages failed. Deprecated optional package names {string.Join(',', deprecatedOptionalPackages.Select(dp => dp.FamilyName))}");
                    }
                }
                catch (Exception e)
                {
                    logger.LogError(e);
                }
            }

            if (packageUpdateRepository.TryReadLastKnownVersion(out lastKnownVersion) &&
                lastKnownVersion != currentVersion)
            {
                packageUpdateRepository.ClearStagedPackageDate();

                // The relaunch happens for both upgrades and downgrades, before either is logged.
                var shouldLaunchApp = ShouldLaunchAppAfterUpdate();
                if (shouldLaunchApp)
                {
                    logger.LogInfo("Launching app after update");
                    appLauncher.Launch();
                }

                if (lastKnownVersion < currentVersion)
                {
                    logger.LogInfo($"Package has been updated from {lastKnownVersion} to {currentVersion}");

                    if (currentVersion.Major != lastKnownVersion.Major ||
                        currentVersion.Minor != lastKnownVersion.Minor)
                    {
                        logger.LogInfo("Sending Major or Minor package update toast notification");
                        notificationsSender.SendPackageUpdateCompletedSuccessfully();
                    }
                }
                else
                {
                    logger.LogInfo($"Package has been downgraded from {lastKnownVersion} to {currentVersion}");
                }
            }
        }
        catch (Exception e)
        {
            logger.LogError(e);
        }
        finally
        {
            // Also runs after a caught exception, so if the version was read before the failure,
            // the new version is stored and the upgrade is not reported again on the next run.
            if (currentVersion != lastKnownVersion)
            {
                packageUpdateRepository.WriteLastKnownVersion(currentVersion);
            }
        }

        // Reached even after errors because every exception is caught above, so the state machine
        // never stays in the finalizing state.
        context.SetCheckForUpdateState();
    }

    /// <summary>
    /// Returns false when the setting is missing or reading it throws, so a bad setting never
    /// triggers a launch.
    /// </summary>
    private bool ShouldLaunchAppAfterUpdate()
    {
        var result = false;
        try
        {
            if (configuration.TryReadValue("UpdateSettings:LaunchAppAfterUpdate", out bool shouldLaunchApp))
            {
                result = shouldLaunchApp;
            }
        }
        catch (Exception e)
        {
            logger.LogError(e);
        }

        return result;
    }
}
