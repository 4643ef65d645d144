/*
 * The package updater's logger: a core logger whose messages carry the service's prefix.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IPackageUpdaterLogger : QuareFen.Core.Contracts.Interfaces.ILogger
{
}
