/*
 * Reads AppxManifest.xml out of an .msix or .appx package at a URI; for a bundle, out of the
 * application package that its bundle manifest names.
 */
using System.IO.Compression;
using System.Xml.Linq;
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Packages;

public class AppxManifestReader(ILogger logger)
{
    private static readonly HttpClient HttpClient = new();

    public async Task<Stream> GetAppxManifestFromMsix(Uri packageUri, CancellationToken cancellationToken)
    {
        // The whole package is downloaded into memory before it is opened as a zip archive.
        var package = new MemoryStream(await HttpClient.GetByteArrayAsync(packageUri, cancellationToken).ConfigureAwait(false));
        logger.LogDebug($"AppxManifestReader: Downloaded {package.Length} bytes from '{packageUri}'.");
        return ReadManifest(package);
    }

    /// <summary>
    /// Recursive: for a bundle it calls itself on the inner package. The stream it returns is a new
    /// MemoryStream positioned at zero, which the caller owns.
    /// </summary>
    private static Stream ReadManifest(Stream package)
    {
        using var archive = new ZipArchive(package, ZipArchiveMode.Read);
        var manifest = new MemoryStream();
        var bundleManifest = archive.GetEntry("AppxMetadata/AppxBundleManifest.xml");
        if (bundleManifest != null)
        {
            using var bundleStream = bundleManifest.Open();
            // Takes the first Package element whose Type is not "resource", so resource packages
            // are skipped. First throws if no such element exists.
            var fileName = XDocument.Load(bundleStream).Descendants()
                .First(e => e.Name.LocalName == "Package" && (string?)e.Attribute("Type") != "resource")
                .Attribute("FileName")!.Value;
            // The inner package is copied out because the archive and its entry streams are
            // disposed when this call returns.
            var inner = new MemoryStream();
            using (var innerStream = archive.GetEntry(fileName)!.Open())
            {
                innerStream.CopyTo(inner);
            }

            // Rewound so the recursive call reads the inner zip from its start.
            inner.Position = 0;
            return ReadManifest(inner);
        }

        // Reached only for a plain package. The manifest is copied into memory before the archive
        // is disposed.
        using (var manifestStream = archive.GetEntry("AppxManifest.xml")!.Open())
        {
            manifestStream.CopyTo(manifest);
        }

        manifest.Position = 0;
        return manifest;
    }
}
