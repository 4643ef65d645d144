/*
 * UpdateDownloader implements this and returns null unless the upstream version beats both given
 * versions.
 */
using QuareFen.Packages;

namespace QuareFen.PackageUpdater.Service;

internal interface IUpdateDownloader
{
    AppInstaller? CheckForPackageUpdate(Version currentVersion, Version stagedVersion, CancellationToken cancellationToken);
}
