/*
 * Works out which dependency packages an AppInstaller update still needs to download. The public
 * method hands off to an internal pass that reads PackageDependency and ExternalDependency entries
 * from the manifest of the main bundle or package and of each optional package. That pass keeps
 * the highest MinVersion for each name, checks installed packages through PackageManager, and maps
 * each unmet dependency back to a URI listed in the AppInstaller. If that pass throws, the error
 * is logged and raised through OnGetDependencyPackagesError, and every AppInstaller dependency URI
 * whose architecture fits the running process is returned instead.
 */
using QuareFen.Core.Contracts.Interfaces;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Windows.ApplicationModel;
using Windows.Management.Deployment;
using Windows.System;

namespace QuareFen.Packages;

public class DependencyPackages(ILogger logger)
{
    /// <summary>
    /// Raised once for each unmet dependency that has no AppInstaller entry with the same Name and
    /// Publisher, except for names containing "WebView2". The returned list then simply has no URI
    /// for that dependency.
    /// </summary>
    public event EventHandler<DependencyPackageMissingFromAppInstallerEventArgs>? OnDependencyPackageMissingFromAppInstaller;

    /// <summary>
    /// Raised with the caught exception just before the fallback list is returned, so listeners
    /// learn of failures the return value hides.
    /// </summary>
    public event EventHandler<Exception>? OnGetDependencyPackagesError;

    public async Task<IEnumerable<Uri>> GetUrisOfDependencyPackagesNeedToInstallAsync(AppInstaller installer, CancellationToken cancellationToken)
    {
        // Any exception from the internal pass is caught here, including an
        // OperationCanceledException from the token, so the caller always gets a sequence rather
        // than an exception.
        try
        {
            return await GetUrisOfDependencyPackagesNeedToInstallAsyncInternal(installer, cancellationToken);
        }
        catch (Exception ex)
        {
            logger.LogError(ex);

            OnGetDependencyPackagesError?.Invoke(this, ex);

            // prepare data for error report
            var packages = installer
                .DependencyPackages
                .Where(p => IsPackageProcessorArchitectureMatchingCurrentMachineProcessorArchitecture(ConvertToPackageArchitecture(p.ProcessorArchitecture)));

            // under normal circumstances we never get to this point / new package or existing package operates well
            // we are here probably because some ongoing changes So we will log this event and return the packages we have
            logger.LogWarn($@"Unable to fetch AppxManifest packages due to an error. As a result, we cannot determine if the required dependencies are installed. 
                Falling back to returning all dependency URLs from the AppInstaller for the current architecture.
                Packages:
                {string.Join(",\n", packages.Select(x => $"Name: '{x.Name}', Version: '{x.Version}'"))}");

            // packages is a deferred query, so it is evaluated once for the warning and again
            // here. An AppInstaller entry whose architecture string converts to Unknown is left
            // out of both.
            return packages.Select(x => x.Uri);
        }
    }

    private async Task<IEnumerable<Uri>> GetUrisOfDependencyPackagesNeedToInstallAsyncInternal(AppInstaller installer, CancellationToken cancellationToken)
    {
        // A bundle URI is preferred over a single main package URI. With neither, the
        // ArgumentNullException ends in the fallback of the public method.
        Uri packageUri = installer.MainBundle?.Uri ?? installer.MainPackage?.Uri;

        if (packageUri == null)
        {
            throw new ArgumentNullException(nameof(packageUri));
        }

        List<AppxManifestDependency> result;

        logger.LogDebug($"DependencyPackages: Starting to retrieve dependency packages from AppxManifest for the main package at URI '{packageUri}'.");

        // The main manifest's entries start the list, and each optional package's entries are
        // appended to it, so the same name can appear several times.
        result = await GetAppxManifestDependenciesAsync(packageUri, cancellationToken);

        logger.LogInfo($@"DependencyPackages: Retrieved AppxManifest dependencies for package at URI '{packageUri}':
                {string.Join(",\n", result.Select(x => $"Name: '{x.Name}', MinVersion: '{x.MinVersion}'"))}");

        // retrieve all the PackageDependency sections from all the optional packages as well
        foreach (OptionalPackage optPKG in installer.OptionalPackages)
        {
            logger.LogDebug($"DependencyPackages: Starting to retrieve dependency packages from AppxManifest for the optional package at URI '{optPKG.Uri}'.");

            // Optional manifests are fetched one after another, and a failure on any of them
            // aborts the whole pass.
            var depsForOptPkg = await GetAppxManifestDependenciesAsync(optPKG.Uri, cancellationToken);

            result.AddRange(depsForOptPkg);

            logger.LogInfo($@"DependencyPackages: Retrieved AppxManifest dependencies for optional package at URI '{optPKG.Uri}':
                    {string.Join(",\n", depsForOptPkg.Select(x => $"Name: '{x.Name}', MinVersion: '{x.MinVersion}'"))}");
        }

        // we may find same dependencies in both the main package and the optional packages
        // we select only one, since we cannot install an Appx package with same name multiple times
        // more than that when one is installed the other will be just skipped
        // => we will group them by their name and for each dependency package we will select the one with the highest version
        List<AppxManifestDependency> distinctDependencies = result.GroupBy(dep => dep.Name)
                                                .Select(group => group.OrderByDescending(dep => dep.MinVersion).First())
                                                .ToList();

        // Grouping is by Name only. For example, if the main package needs 'A' at 1.2 and an
        // optional package needs 'A' at 1.4, one 'A' entry at 1.4 is kept, and its Publisher and
        // Type come from that entry.
        logger.LogInfo($@"DependencyPackages: Identified distinct dependency packages with the highest required MinVersion:
                {string.Join(",\n", distinctDependencies.Select(x => $"Name: '{x.Name}', MinVersion: '{x.MinVersion}'"))}");

        var packageManager = new PackageManager();

        var missingDependencies = new List<AppxManifestDependency>();
        foreach (var dependency in distinctDependencies)
        {
            var name = dependency.Name;
            var publisher = dependency.Publisher;

            logger.LogInfo($"Checking installed packages for dependency with Name: '{dependency.Name}' and MinVersion: '{dependency.MinVersion}'.");

            // Every package type is requested for this name and publisher. Results can be of any
            // architecture and are filtered in the loop below.
            var pkgs = packageManager.FindPackagesForUserWithPackageTypes(string.Empty, name, publisher, PackageTypes.Main | PackageTypes.Framework | PackageTypes.Resource | PackageTypes.Bundle | PackageTypes.Xap | PackageTypes.Optional);

            var packagesList = pkgs.Select(p => $"Name: '{p.Id.Name}', Version: '{p.Id.Version.ToSystemVersion()}', Architecture: '{p.Id.Architecture}'").ToList();

            if (packagesList.Any())
            {
                logger.LogInfo($"Installed packages for '{dependency.Name}':\n{string.Join("\n", packagesList)}");
            }
            else
            {
                logger.LogInfo($"No installed packages found for '{dependency.Name}'.");
            }

            // Stays false when nothing is installed or when no installed package has both a
            // fitting architecture and a high enough version, and the dependency is then counted
            // as missing.
            bool packageFoundWithRequiredMinVersion = false;
            foreach (var pkg in pkgs)
            {
                if (!IsPackageProcessorArchitectureMatchingCurrentMachineProcessorArchitecture(pkg.Id.Architecture))
                {
                    logger.LogDebug($"Skipping package '{pkg.Id.Name}' with architecture '{pkg.Id.Architecture}' as it does not match the current machine's architecture.");
                    continue;
                }

                if (pkg.Id.Version.ToSystemVersion() >= dependency.MinVersion)
                {
                    logger.LogDebug($"Package '{pkg.Id.Name}' with version '{pkg.Id.Version.ToSystemVersion()}' satisfies the MinVersion requirement.");
                    packageFoundWithRequiredMinVersion = true;
                    break;
                }
            }

            if (!packageFoundWithRequiredMinVersion)
            {
                logger
                    .LogInfo($"DependencyPackages: Dependency package with Name: '{dependency.Name}' and MinVersion: '{dependency.MinVersion}' " +
                $"is either not installed or has a MinVersion lower than the minimum required one.");

                missingDependencies.Add(dependency);
            }
        }

        // for each missing dependency we collect the Uri given for it in the AppInstaller
        List<Uri> uris = [];
        foreach (var missingDependency in missingDependencies)
        {
            // Unlike the grouping, this lookup needs both Name and Publisher to match exactly,
            // with case counting. The first match whose architecture fits the running process wins.
            var depInAppInstaller = installer.DependencyPackages.FirstOrDefault(dep => dep.Name == missingDependency.Name && dep.Publisher == missingDependency.Publisher
                && IsPackageProcessorArchitectureMatchingCurrentMachineProcessorArchitecture(ConvertToPackageArchitecture(dep.ProcessorArchitecture)));

            if (depInAppInstaller != null)
            {
                uris.Add(depInAppInstaller.Uri);
            }
            else if (!missingDependency.Name.Contains("WebView2"))
            {
                // there is a missing dependency and the dependency is not found in AppInstaller Dependency packages, we invoke a warning event
                OnDependencyPackageMissingFromAppInstaller?.Invoke(this, new DependencyPackageMissingFromAppInstallerEventArgs(missingDependency.Name, missingDependency.Publisher));

                logger.LogError($"Dependency package not found for {missingDependency.Name}, {missingDependency.Publisher}");
            }
        }

        // Holds at most one URI per missing dependency, and is empty when every dependency is
        // already satisfied.
        return uris;
    }

    private static ProcessorArchitecture ConvertToPackageArchitecture(string packageArchitectureString)
    {
        // Lowercasing makes "X64" and "x64" equal. Any string not listed becomes Unknown, which
        // the architecture check never accepts.
        return packageArchitectureString.ToLower() switch
        {
            "x86" => ProcessorArchitecture.X86,
            "arm" => ProcessorArchitecture.Arm,
            "x64" => ProcessorArchitecture.X64,
            "arm64" => ProcessorArchitecture.Arm64,
            "neutral" => ProcessorArchitecture.Neutral,
            _ => ProcessorArchitecture.Unknown,
        };
    }

    /// <summary>
    /// Compares against the architecture of the running process. Neutral always matches and Unknown
    /// never does. An Arm package is accepted on Arm, Armv6 and Arm64 processes, an Arm64 package
    /// on Arm64 processes, while an X64 process accepts only X64 or Neutral packages.
    /// </summary>
    private static bool IsPackageProcessorArchitectureMatchingCurrentMachineProcessorArchitecture(ProcessorArchitecture processorArchitecture)
    {
        // Get the current machine's processor architecture
        var currentArchitecture = RuntimeInformation.ProcessArchitecture;

        // Check if the package architecture is "Neutral" - meaning it can run on any architecture
        if (processorArchitecture == ProcessorArchitecture.Neutral)
        {
            return true;
        }

        // Compare the machine's architecture with the package's architecture
        if (processorArchitecture == ProcessorArchitecture.X64 && currentArchitecture == Architecture.X64)
        {
            return true;
        }

        if (processorArchitecture == ProcessorArchitecture.X86 && currentArchitecture == Architecture.X86)
        {
            return true;
        }

        if (processorArchitecture == ProcessorArchitecture.Arm64 && currentArchitecture == Architecture.Arm64)
        {
            return true;
        }

        if (processorArchitecture == ProcessorArchitecture.Arm &&
            (currentArchitecture == Architecture.Arm || currentArchitecture == Architecture.Armv6 || currentArchitecture == Architecture.Arm64))
        {
            return true;
        }

        // If none of the above conditions are met, the architecture does not match
        return false;
    }

    private async Task<List<AppxManifestDependency>> GetAppxManifestDependenciesAsync(Uri packageUri, CancellationToken cancellationToken)
    {
        // A new reader is created for each manifest, and the returned stream is disposed as soon
        // as parsing ends.
        var appxManifestReader = new AppxManifestReader(logger);

        using var appxManifestStream = await appxManifestReader.GetAppxManifestFromMsix(packageUri, cancellationToken).ConfigureAwait(false);
        return ExtractAppxManifestDependencies(appxManifestStream);
    }

    private enum DependencyType
    {
        PackageDependency,
        ExternalDependency,
    }

    /// <summary>
    /// Type is recorded for every entry, but the selection logic uses only Name, Publisher and
    /// MinVersion.
    /// </summary>
    private record AppxManifestDependency(DependencyType Type, string Name, string Publisher, Version MinVersion);

    private List<AppxManifestDependency> ExtractAppxManifestDependencies(Stream xmlStream)
    {
        // The whole manifest is loaded into memory, and malformed XML throws, which leads to the
        // fallback in the public method.
        var document = XDocument.Load(xmlStream);

        var win32dependencies = (XNamespace)"http://schemas.microsoft.com/appx/manifest/externaldependencies";

        // PackageDependency is matched by local name in any namespace, whereas ExternalDependency
        // must be in the namespace declared above.
        var dependencies = document.Descendants()
                                   .Where(e => e.Name.LocalName == "PackageDependency" || e.Name == win32dependencies + "ExternalDependency")
                                   .Select(e =>
                                   {
                                       DependencyType depType = e.Name.LocalName == "PackageDependency"
                                                ? DependencyType.PackageDependency
                                                : DependencyType.ExternalDependency;

                                       // Missing Name or Publisher attributes become empty
                                       // strings, so grouping and equality checks never meet null.
                                       var name = (string)e.Attribute("Name") ?? string.Empty;

                                       var publisher = (string)e.Attribute("Publisher") ?? string.Empty;

                                       Version minVersion = (Version.TryParse((string)e.Attribute("MinVersion"), out var v)) ? v : new Version();

                                       return new AppxManifestDependency(depType, name, publisher, minVersion);
                                   })
                                   .ToList();

        return dependencies;
    }
}
