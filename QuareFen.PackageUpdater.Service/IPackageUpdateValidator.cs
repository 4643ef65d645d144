/*
 * UpdateDownloader drops any downloaded installer for which this returns false.
 */
using QuareFen.Packages;

namespace QuareFen.PackageUpdater.Service;

internal interface IPackageUpdateValidator
{
    bool ValidatePackageUpdate(AppInstaller downloadedInstaller);
}
