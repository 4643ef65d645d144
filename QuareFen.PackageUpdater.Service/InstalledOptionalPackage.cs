namespace QuareFen.PackageUpdater.Service;

/// <summary>
/// Represents a record for an installed optional package.
/// </summary>
internal class InstalledOptionalPackage
{
    /// <summary>
    /// Gets the name of the optional package.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    /// Gets the family name of the optional package.
    /// </summary>
    public string FamilyName { get; init; }
}
