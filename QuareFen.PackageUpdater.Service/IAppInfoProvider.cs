/*
 * Contract for reading the running package's identity and version, listing its optional packages,
 * and selecting deprecated ones from a list of supported names.
 */
using QuareFen.Packages;

namespace QuareFen.PackageUpdater.Service;

internal interface IAppInfoProvider
{
    bool HasPackage { get; }

    string GetName();

    string GetPublisher();

    Version GetAppVersion();

    string GetAppFamilyName();

    string GetAppDisplayName();

    IEnumerable<InstalledOptionalPackage> GetOptionalPackages();

    IEnumerable<InstalledOptionalPackage> GetDeprecatedOptionalPackages(IEnumerable<string> allSupportedOptionalPackageNames);
}
