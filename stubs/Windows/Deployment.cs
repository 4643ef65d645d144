/*
 * Stand-in for Windows.Management.Deployment.PackageManager: staging downloads each package from
 * its URI and reads its identity from its manifest; registering makes the staged version current
 * and, as a forced application shutdown does, ends this process.
 */
using Windows.ApplicationModel;
using Windows.Foundation;

namespace Windows.Management.Deployment
{
    [Flags]
    public enum DeploymentOptions : uint
    {
        None = 0,
        ForceApplicationShutdown = 1,
    }

    [Flags]
    public enum PackageTypes : uint
    {
        None = 0,
        Main = 1,
        Framework = 2,
        Resource = 4,
        Bundle = 8,
        Xap = 16,
        Optional = 32,
    }

    public sealed class DeploymentProgress
    {
    }

    public sealed class PackageVolume
    {
    }

    public sealed class DeploymentResult
    {
        public string ErrorText { get; init; } = string.Empty;
        public Exception? ExtendedErrorCode { get; init; }
    }

    public sealed class PackageManager
    {
        public PackageVolume GetDefaultPackageVolume() => new();

        /// <summary>
        /// Unlike Windows, this stub ignores the user SID and the package types, and returns every
        /// recorded package with that name and publisher.
        /// </summary>
        public IEnumerable<Package> FindPackagesForUserWithPackageTypes(string userSecurityId, string packageName, string packagePublisher, PackageTypes packageTypes)
        {
            var state = StandIn.Load();
            return state.Installed.Where(p => p.Name == packageName && p.Publisher == packagePublisher).Select(p => new Package(p, state.Installed)).ToList();
        }

        /// <summary>
        /// This stub ignores the deployment options, the target volume and the optional family
        /// names, and reports no progress.
        /// </summary>
        public IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> StagePackageAsync(Uri packageUri, IEnumerable<Uri> dependencyPackageUris, DeploymentOptions deploymentOptions, PackageVolume targetVolume, IEnumerable<string> optionalPackageFamilyNames, IEnumerable<Uri> externalPackageUris)
        {
            return new AsyncOperation<DeploymentResult, DeploymentProgress>(async cancellationToken =>
            {
                try
                {
                    using var http = new HttpClient();
                    async Task<PackageRecord> Download(Uri uri) => StandIn.ReadManifest(new MemoryStream(await http.GetByteArrayAsync(uri, cancellationToken)));

                    var main = await Download(packageUri);
                    var staged = new List<PackageRecord> { main };
                    foreach (var uri in (dependencyPackageUris ?? []).Concat(externalPackageUris ?? []))
                    {
                        var package = await Download(uri);
                        if (package.IsOptional)
                        {
                            main.OptionalPackages.Add(package.Name);
                        }

                        staged.Add(package);
                    }

                    var state = StandIn.Load();
                    state.Staged = staged;
                    StandIn.Save(state);
                    StandIn.Record($"Staged {main.Name} {main.Version} with {staged.Count - 1} more package(s)");
                    return new DeploymentResult();
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    return new DeploymentResult { ErrorText = ex.Message, ExtendedErrorCode = ex };
                }
            });
        }

        /// <summary>
        /// This stub ignores the dependency and optional family names and the volume. With
        /// ForceApplicationShutdown it ends only its own process, with exit code 0, where Windows
        /// shuts down all of the package's processes.
        /// </summary>
        public IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> RegisterPackageByFamilyNameAsync(string mainPackageFamilyName, IEnumerable<string> dependencyPackageFamilyNames, DeploymentOptions deploymentOptions, PackageVolume appDataVolume, IEnumerable<string> optionalPackageFamilyNames)
        {
            return new AsyncOperation<DeploymentResult, DeploymentProgress>(_ =>
            {
                var state = StandIn.Load();
                var main = state.Staged.FirstOrDefault(p => new PackageId(p).FamilyName == mainPackageFamilyName);
                if (main == null)
                {
                    return Task.FromResult(new DeploymentResult { ErrorText = "No staged package for this family.", ExtendedErrorCode = new InvalidOperationException("No staged package for this family.") });
                }

                state.Installed.RemoveAll(p => state.Staged.Any(s => s.Name == p.Name));
                state.Installed.AddRange(state.Staged.Where(p => p != main));
                state.Current = main;
                state.Staged = [];
                StandIn.Save(state);
                StandIn.Record($"Registered {main.Name} {main.Version}; shutting down the package's processes");
                if (deploymentOptions.HasFlag(DeploymentOptions.ForceApplicationShutdown))
                {
                    Environment.Exit(0);
                }

                return Task.FromResult(new DeploymentResult());
            });
        }
    }
}
