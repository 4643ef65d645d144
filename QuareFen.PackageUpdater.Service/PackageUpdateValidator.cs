/*
 * Verifies that a downloaded installer describes the same package identity as the installed app,
 * comparing the name and publisher of its main package and main bundle against the app info
 * provider.
 */
using QuareFen.Packages;

namespace QuareFen.PackageUpdater.Service;

internal class PackageUpdateValidator(IAppInfoProvider appInfoProvider, IPackageUpdaterLogger logger) : IPackageUpdateValidator
{
    private readonly IAppInfoProvider _appInfoProvider = appInfoProvider;
    private readonly IPackageUpdaterLogger logger = logger;

    /// <summary>
    /// Both fields are checked even after the first mismatch so every difference is logged; the
    /// string comparison is ordinal and case-sensitive.
    /// </summary>
    private bool ValidatePackageNameAndPublisher(string name, string publisher)
    {
        bool isValid = true;

        if (name != _appInfoProvider.GetName())
        {
            isValid = false;
            var message = $"Currently installed package Name {_appInfoProvider.GetName()} does not match the name of the updated package {name}";
            logger.LogError(message);
        }

        if (publisher != _appInfoProvider.GetPublisher())
        {
            isValid = false;
            var message = $"Currently installed package Publiher {_appInfoProvider.GetPublisher()} does not match the name of the updated package {publisher}";
            logger.LogError(message);
        }

        return isValid;
    }

    /// <summary>
    /// Validates whichever of main package and main bundle are present and fails if either
    /// mismatches; an installer with neither passes as valid.
    /// </summary>
    public bool ValidatePackageUpdate(AppInstaller downloadedInstaller)
    {
        bool isValid = true;

        if(downloadedInstaller.MainPackage != null)
        {
            logger.LogDebug("Validating Main Package");
            if (!ValidatePackageNameAndPublisher(downloadedInstaller.MainPackage.Name, downloadedInstaller.MainPackage.Publisher))
            {
                isValid = false;
            }
        }

        if (downloadedInstaller.MainBundle != null)
        {
            logger.LogDebug("Validating Main Bundle");
            if (!ValidatePackageNameAndPublisher(downloadedInstaller.MainBundle.Name, downloadedInstaller.MainBundle.Publisher))
            {
                isValid = false;
            }
        }

        return isValid;
    }
}
