/*
 * The update feed's description of a release, read from an .appinstaller XML file: its version,
 * the main package or bundle, the optional packages and the dependency packages, each with the
 * URI it is downloaded from.
 */
using System.Xml.Linq;

namespace QuareFen.Packages;

public class AppInstallerPackage
{
    public string Name { get; init; }

    public string Publisher { get; init; }

    public Version Version { get; init; }

    /// <summary>
    /// As written in the file (x86, x64, arm, neutral); empty for a bundle.
    /// </summary>
    public string ProcessorArchitecture { get; init; }

    public Uri Uri { get; init; }
}

public class OptionalPackage : AppInstallerPackage
{
}

public class AppInstaller
{
    public Version Version { get; init; }

    public AppInstallerPackage? MainPackage { get; init; }

    public AppInstallerPackage? MainBundle { get; init; }

    public IReadOnlyList<OptionalPackage> OptionalPackages { get; init; } = [];

    public IReadOnlyList<AppInstallerPackage> DependencyPackages { get; init; } = [];

    /// <summary>
    /// Elements are matched by local name, so every schema version of the file reads the same.
    /// </summary>
    public static AppInstaller Load(Stream stream)
    {
        var root = XDocument.Load(stream).Root!;

        IEnumerable<XElement> Children(string name) => root.Elements().Where(e => e.Name.LocalName == name).Elements();

        return new AppInstaller
        {
            Version = Version.Parse(root.Attribute("Version")!.Value),
            MainPackage = root.Elements().Where(e => e.Name.LocalName == "MainPackage").Select(ReadPackage<AppInstallerPackage>).FirstOrDefault(),
            MainBundle = root.Elements().Where(e => e.Name.LocalName == "MainBundle").Select(ReadPackage<AppInstallerPackage>).FirstOrDefault(),
            OptionalPackages = Children("OptionalPackages").Select(ReadPackage<OptionalPackage>).ToList(),
            DependencyPackages = Children("Dependencies").Select(ReadPackage<AppInstallerPackage>).ToList(),
        };
    }

    private static T ReadPackage<T>(XElement element) where T : AppInstallerPackage, new() => new()
    {
        Name = (string?)element.Attribute("Name") ?? string.Empty,
        Publisher = (string?)element.Attribute("Publisher") ?? string.Empty,
        Version = Version.TryParse((string?)element.Attribute("Version"), out var version) ? version : new Version(),
        ProcessorArchitecture = (string?)element.Attribute("ProcessorArchitecture") ?? string.Empty,
        Uri = new Uri(element.Attribute("Uri")!.Value),
    };
}
