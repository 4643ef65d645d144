/*
 * Reads the running package's identity, display name, version and dependencies from
 * Package.Current on each call, with no caching. Optional dependencies become
 * InstalledOptionalPackage records. The deprecated set is those optional dependencies whose name
 * is absent from a supplied list of supported names. The extension method builds that list from an
 * AppInstaller's optional packages, so a downloaded installer description decides which installed
 * add-ons count as deprecated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuareFen.Packages;
using Windows.ApplicationModel;

namespace QuareFen.PackageUpdater.Service;

internal class AppInfoProvider : IAppInfoProvider
{
    public string GetName()
    {
        return Package.Current.Id.Name;
    }

    public string GetPublisher()
    {
        return Package.Current.Id.Publisher;
    }

    public string GetAppDisplayName()
    {
        return Package.Current.DisplayName;
    }

    public string GetAppFamilyName()
    {
        return Package.Current.Id.FamilyName;
    }

    public Version GetAppVersion()
    {
        return Package.Current.Id.Version.ToSystemVersion();
    }

    public IEnumerable<InstalledOptionalPackage> GetOptionalPackages()
    {
        return
            Package.Current.Dependencies
                .Where(dep => dep.IsOptional)
                .Select(dep => new InstalledOptionalPackage
                {
                    FamilyName = dep.Id.FamilyName,
                    Name = dep.Id.Name
                });
    }

    /// <summary>
    /// Returns a materialized list, so the dependency scan runs once here; GetOptionalPackages
    /// instead returns a lazy query that rescans Package.Current.Dependencies on every enumeration.
    /// </summary>
    public IEnumerable<InstalledOptionalPackage> GetDeprecatedOptionalPackages(
        IEnumerable<string> allSupportedOptionalPackageNames)
    {
        return Package.Current.Dependencies
            .Where(dep => dep.IsOptional)
            .Where(op => !allSupportedOptionalPackageNames.Contains(op.Id.Name))
            .Select(op => new InstalledOptionalPackage
            {
                Name = op.Id.Name,
                FamilyName = op.Id.FamilyName
            }).ToList();
    }

    public bool HasPackage => Package.Current != null;
}

internal static class AppInfoProviderExtensions
{
    public static IEnumerable<InstalledOptionalPackage> GetDeprecatedOptionalPackages(
        this IAppInfoProvider appInfoProvider,
        AppInstaller appInstaller)
    {
        // An installer that lists no optional packages makes every installed optional dependency
        // count as deprecated.
        return appInfoProvider.GetDeprecatedOptionalPackages(appInstaller.OptionalPackages.Select(op => op.Name));
    }
}
