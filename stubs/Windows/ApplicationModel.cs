/*
 * Stand-in for Windows.ApplicationModel: the current package and its optional dependencies come
 * from the stand-in's package state; the package catalogue removes optional packages there.
 */
using System.Security.Cryptography;
using System.Text;
using Windows.Foundation;
using Windows.System;

namespace Windows.ApplicationModel
{
    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }

    public sealed class PackageId
    {
        internal PackageId(PackageRecord record)
        {
            var version = global::System.Version.Parse(record.Version);
            Name = record.Name;
            Publisher = record.Publisher;
            Version = new PackageVersion { Major = (ushort)version.Major, Minor = (ushort)version.Minor, Build = (ushort)Math.Max(0, version.Build), Revision = (ushort)Math.Max(0, version.Revision) };
            Architecture = Enum.TryParse(record.Architecture, true, out ProcessorArchitecture architecture) ? architecture : ProcessorArchitecture.Neutral;
            FamilyName = $"{Name}_{Convert.ToHexString(SHA256.HashData(Encoding.Unicode.GetBytes(Publisher)))[..13].ToLowerInvariant()}";
        }

        public string Name { get; }
        public string Publisher { get; }
        public PackageVersion Version { get; }
        public ProcessorArchitecture Architecture { get; }
        public string FamilyName { get; }
    }

    public sealed class Package
    {
        internal Package(PackageRecord record, IEnumerable<PackageRecord> installed)
        {
            Id = new PackageId(record);
            DisplayName = record.DisplayName ?? record.Name;
            IsOptional = record.IsOptional;
            SignatureKind = Enum.TryParse(record.SignatureKind, true, out PackageSignatureKind signatureKind) ? signatureKind : PackageSignatureKind.None;
            Dependencies = installed.Where(p => record.OptionalPackages.Contains(p.Name)).Select(p => new Package(p, [])).ToList();
        }

        /// <summary>
        /// Null when no package is installed, where Windows would have no package identity.
        /// </summary>
        public static Package? Current
        {
            get
            {
                var state = StandIn.Load();
                return state.Current == null ? null : new Package(state.Current, state.Installed);
            }
        }

        public PackageId Id { get; }
        public string DisplayName { get; }
        public bool IsOptional { get; }
        public PackageSignatureKind SignatureKind { get; }
        public IReadOnlyList<Package> Dependencies { get; }
    }

    /// <summary>
    /// Who signed a package: the Store, or someone else (the record names no signer).
    /// </summary>
    public enum PackageSignatureKind
    {
        None,
        Store,
    }

    public sealed class PackageCatalogRemoveOptionalPackagesResult
    {
        public Exception? ExtendedError { get; init; }
    }

    public sealed class PackageCatalog
    {
        public static PackageCatalog OpenForCurrentPackage() => new();

        /// <summary>
        /// As on Windows, removing optional packages of the running package shuts its processes
        /// down, this one included; a result comes back only on failure.
        /// </summary>
        public IAsyncOperation<PackageCatalogRemoveOptionalPackagesResult> RemoveOptionalPackagesAsync(IEnumerable<string> optionalPackageFamilyNames)
        {
            return new AsyncOperation<PackageCatalogRemoveOptionalPackagesResult, object>(_ =>
            {
                var names = optionalPackageFamilyNames.ToList();
                var state = StandIn.Load();
                var removed = state.Installed.Where(p => names.Contains(new PackageId(p).FamilyName)).ToList();
                if (removed.Count != names.Count)
                {
                    return Task.FromResult(new PackageCatalogRemoveOptionalPackagesResult { ExtendedError = new InvalidOperationException("Package not found.") });
                }

                state.Installed.RemoveAll(removed.Contains);
                state.Current?.OptionalPackages.RemoveAll(n => removed.Any(p => p.Name == n));
                StandIn.Save(state);
                StandIn.Record($"Removed optional packages {string.Join(',', names)}; shutting down the package's processes");
                Environment.Exit(0);
                return Task.FromResult<PackageCatalogRemoveOptionalPackagesResult>(null!);
            });
        }
    }
}

namespace Windows.ApplicationModel.Store
{
    /// <summary>
    /// The running app's Store listing, named by its package family.
    /// </summary>
    public static class CurrentApp
    {
        public static Uri LinkUri => new("https://apps.microsoft.com/detail/" + Package.Current.Id.FamilyName);
    }
}
