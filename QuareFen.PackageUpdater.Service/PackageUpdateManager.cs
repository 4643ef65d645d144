/*
 * Checks for a newer app installer and, when one is found, stages its main package or bundle
 * together with the dependency packages that still need installing and the optional packages
 * already on the machine. The downloader yields the installer description, the app info provider
 * supplies installed and deprecated optional packages, a DependencyPackages helper works out
 * dependency URIs, and the stager does the staging. On success the staging date is persisted in
 * the repository and handed back in an UpdateResult, which callers use to pick the next service
 * state.
 */
using Windows.Management.Deployment;

using QuareFen.Packages;
using QuareFen.Telemetry;

namespace QuareFen.PackageUpdater.Service;

internal class PackageUpdateManager : IPackageUpdateManager
{
    private readonly TimeProvider timeProvider;
    private readonly IAppInfoProvider appInfoProvider;
    private readonly IUpdateDownloader updateDownloader;
    private readonly IUpdateStager updateStager;
    private readonly IPackageUpdateRepository packageUpdateRepository;
    private readonly IPackageUpdaterLogger logger;
    private readonly ITelemetry telemetry;

    public PackageUpdateManager(TimeProvider timeProvider, IAppInfoProvider appInfoProvider, IUpdateDownloader updateDownloader, IUpdateStager updateStager, IPackageUpdateRepository packageUpdateRepository, IPackageUpdaterLogger logger, ITelemetry telemetry)
    {
        this.timeProvider = timeProvider;
        this.appInfoProvider = appInfoProvider;
        this.updateDownloader = updateDownloader;
        this.updateStager = updateStager;
        this.packageUpdateRepository = packageUpdateRepository;
        this.logger = logger;
        this.telemetry = telemetry;
    }

    /// <summary>
    /// Returns Failed with reason Unknown when no installer is found or staging fails, Failed with
    /// DeprecatedOptionalPackagesAreFound when deprecated optional packages are installed, and
    /// Success with the new version and staging date otherwise; the date stays
    /// DateTimeOffset.MinValue on every failure path.
    /// </summary>
    public UpdateResult TryUpdateStagingArea(Version currentVersion, Version stagedVersion, CancellationToken cancellationToken)
    {
        Version? newVersion = null;
        DateTimeOffset firstAttemptToShutdownPackageContainerDateTime = DateTimeOffset.MinValue;
        AppInstaller? appInstaller = updateDownloader.CheckForPackageUpdate(currentVersion, stagedVersion, cancellationToken);
        UpdateFailedReason failedReason = UpdateFailedReason.Unknown;
        UpdateResultType resultType = UpdateResultType.Failed;

        // A null installer skips all work and falls through to the default Failed result.
        if (appInstaller != null)
        {
            Uri mainPackageUri;

            // The main package wins when both are present; with neither there is nothing to stage,
            // so the call throws instead of returning a result.
            if (appInstaller.MainPackage != null)
            {
                mainPackageUri = appInstaller.MainPackage.Uri;
            }
            else if (appInstaller.MainBundle != null)
            {
                mainPackageUri = appInstaller.MainBundle.Uri;
            }
            else
            {
                throw new InvalidOperationException("The appinstaller does not contain a valid MainPackage or MainBundle. An update cannot be staged without one of these components.");
            }

            IEnumerable<InstalledOptionalPackage>? deprecatedInstalledOptionalPackages = appInfoProvider.GetDeprecatedOptionalPackages(appInstaller);

            // Staging is refused while any deprecated optional package is installed; a null or
            // empty list counts as none.
            if (deprecatedInstalledOptionalPackages == null || !deprecatedInstalledOptionalPackages.Any())
            {
                var optionalPackageUrisAndFamilyNames = GetInstalledOptionalPackageUrisAndFamilyNames(appInstaller);

                var dependencyPackages = new DependencyPackages(logger);
                // Handlers are attached only for the dependency lookup and detached in the finally
                // block, so missing dependencies and lookup errors reach telemetry without the
                // helper keeping references to this manager afterwards.
                dependencyPackages.OnDependencyPackageMissingFromAppInstaller += DependencyPackages_OnDependencyPackageMissingFromAppInstaller;
                dependencyPackages.OnGetDependencyPackagesError += DependencyPackages_OnGetDependencyPackagesError;
                IEnumerable<Uri> dependencyPackagesToBeInstalled;
                try
                {
                    // Blocking on the asynchronous lookup keeps this method synchronous for its
                    // caller.
                    dependencyPackagesToBeInstalled = dependencyPackages.GetUrisOfDependencyPackagesNeedToInstallAsync(appInstaller, cancellationToken).GetAwaiter().GetResult();
                }
                finally
                {
                    dependencyPackages.OnDependencyPackageMissingFromAppInstaller -= DependencyPackages_OnDependencyPackageMissingFromAppInstaller;
                    dependencyPackages.OnGetDependencyPackagesError -= DependencyPackages_OnGetDependencyPackagesError;
                }

                // Only the URIs of installed optional packages are passed; the family names
                // gathered alongside them are not used here.
                if (updateStager.TryStagePackageUpdate(mainPackageUri, dependencyPackagesToBeInstalled, [.. optionalPackageUrisAndFamilyNames.Select(p => p.uri)], cancellationToken))
                {
                    logger.LogInfo($"Staged new update: {appInstaller.Version}");
                    // A stored date is reused when one exists, so re-staging keeps the earliest
                    // one: staged first at 10:00 and again at 12:00, the value read and written
                    // back is still 10:00.
                    firstAttemptToShutdownPackageContainerDateTime = GetStagedUpdateDateTime();
                    packageUpdateRepository.WriteLastStagedVersionDate(firstAttemptToShutdownPackageContainerDateTime);
                    newVersion = appInstaller.Version;
                    resultType = UpdateResultType.Success;
                }
            }
            else
            {
                failedReason = UpdateFailedReason.DeprecatedOptionalPackagesAreFound;
            }
        }

        return new UpdateResult(resultType, newVersion, firstAttemptToShutdownPackageContainerDateTime, failedReason);
    }

    /// <summary>
    /// Keeps the installer's optional packages whose Name matches an installed optional package,
    /// pairing the installer URI with the installed family name; installer entries not yet
    /// installed are skipped, and the result is empty when either side is null or empty.
    /// ToDictionary throws if two installed packages share a Name.
    /// </summary>
    private IEnumerable<(Uri uri, string familyName)> GetInstalledOptionalPackageUrisAndFamilyNames(AppInstaller appInstaller)
    {
        var result = Enumerable.Empty<(Uri uri, string familyName)>();

        IEnumerable<InstalledOptionalPackage>? knownInstalledOptionalPackages = appInfoProvider.GetOptionalPackages();

        if (appInstaller?.OptionalPackages?.Any() == true && knownInstalledOptionalPackages?.Any() == true)
        {
            var installedPackageDictionary = knownInstalledOptionalPackages
                .ToDictionary(pkg => pkg.Name);

            result = [.. appInstaller.OptionalPackages
                .Where(optionalPackage => installedPackageDictionary.ContainsKey(optionalPackage.Name))
                .Select(optionalPackage =>
                    {
                        InstalledOptionalPackage installedPackage = installedPackageDictionary[optionalPackage.Name];
                        return (optionalPackage.Uri, installedPackage.FamilyName);
                    })];
        }

        return result;
    }

    /// <summary>
    /// Falls back to the current UTC time from the injected TimeProvider when the repository holds
    /// no staging date.
    /// </summary>
    private DateTimeOffset GetStagedUpdateDateTime()
    {
        if (!packageUpdateRepository.TryReadLastStagedVersionDate(out DateTimeOffset stagedUpdateDateTime))
        {
            stagedUpdateDateTime = this.timeProvider.GetUtcNow();
        }

        return stagedUpdateDateTime;
    }

    /// <summary>
    /// Reports a dependency the installer does not list as a warning-level telemetry event carrying
    /// its name and publisher.
    /// </summary>
    private void DependencyPackages_OnDependencyPackageMissingFromAppInstaller(object? sender, DependencyPackageMissingFromAppInstallerEventArgs e)
    {
        var properties = new Dictionary<string, object> { { "Name", e.Name }, { "Publisher", e.Publisher } };
        this.telemetry.SendEvent("DependencyPackageMissingFromAppInstaller", properties, null, SeverityLevel.Warning);
    }

    private void DependencyPackages_OnGetDependencyPackagesError(object? sender, Exception e)
    {
        telemetry.SendException(e);
    }
}
