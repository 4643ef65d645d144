/*
 * An update feed served over HTTP from 127.0.0.1: an .appinstaller file and the packages it names,
 * each package a zip holding its AppxManifest.xml.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ServiceHost.Tests;

/// <summary>
/// Serves in-memory files by name until it is disposed; tests add packages and the .appinstaller
/// before the code under test downloads them.
/// </summary>
internal sealed class Feed : IDisposable
{
    public const string Publisher = "CN=QuareFen";
    private readonly HttpListener listener = new();
    /// <summary>
    /// Keys are file names relative to the feed root, such as "A.msix"; they are looked up when
    /// each request arrives.
    /// </summary>
    private readonly Dictionary<string, byte[]> files = [];

    public Feed()
    {
        // Port 0 lets the system choose a free port; the socket is stopped once its port is read
        // so that HttpListener can bind to it.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        Uri = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}/";
        socket.Stop();
        // HttpListener needs each prefix to end with a slash, and the Uri has one.
        listener.Prefixes.Add(Uri);
        listener.Start();
        // Serve runs in the background for the feed's lifetime, and its task is discarded.
        _ = Task.Run(Serve);
    }

    public string Uri { get; }

    /// <summary>
    /// Stores the package as name.msix, replacing any earlier one with that name; optional adds a
    /// main-package dependency on the main package.
    /// </summary>
    public void AddPackage(string name, string version, string architecture = "x64", string dependencies = "", bool optional = false)
    {
        var manifest = $"""
            <Package xmlns="http://schemas.microsoft.com/appx/manifest/foundation/windows10" xmlns:uap3="http://schemas.microsoft.com/appx/manifest/uap/windows10/3">
              <Identity Name="{name}" Publisher="{Publisher}" Version="{version}" ProcessorArchitecture="{architecture}" />
              <Dependencies>{dependencies}{(optional ? "<uap3:MainPackageDependency Name=\"SolvaLio.Package\" />" : string.Empty)}</Dependencies>
            </Package>
            """;
        using var stream = new MemoryStream();
        // The inner block disposes the archive before ToArray, so the zip's closing directory is
        // already in the stream when the bytes are copied.
        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
        {
            // The writer is disposed at the end of the inner block, flushing the manifest into its
            // entry before the archive closes.
            using var writer = new StreamWriter(archive.CreateEntry("AppxManifest.xml").Open());
            writer.Write(manifest);
        }

        files[name + ".msix"] = stream.ToArray();
    }

    /// <summary>
    /// Returns a dependency element meant to be spliced into AddPackage's dependencies text.
    /// </summary>
    public static string Dependency(string name, string minVersion) => $"<PackageDependency Name=\"{name}\" Publisher=\"{Publisher}\" MinVersion=\"{minVersion}\" />";

    public string Entry(string element, string name, string version, string architecture = "x64") =>
        $"<{element} Name=\"{name}\" Publisher=\"{Publisher}\" Version=\"{version}\" ProcessorArchitecture=\"{architecture}\" Uri=\"{Uri}{name}.msix\" />";

    /// <summary>
    /// The main package entry takes the feed's own version; the optional package and dependency
    /// strings are inserted verbatim.
    /// </summary>
    public void SetAppInstaller(string version, string optionalPackages = "", string dependencies = "")
    {
        files["SolvaLio.appinstaller"] = Encoding.UTF8.GetBytes($"""
            <AppInstaller xmlns="http://schemas.microsoft.com/appx/appinstaller/2018" Version="{version}" Uri="{Uri}SolvaLio.appinstaller">
              {Entry("MainPackage", "SolvaLio.Package", version)}
              <OptionalPackages>{optionalPackages}</OptionalPackages>
              <Dependencies>{dependencies}</Dependencies>
            </AppInstaller>
            """);
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            var context = await listener.GetContextAsync();
            // The request path without its leading slash is the key, so "/A.msix" looks up
            // "A.msix".
            if (files.TryGetValue(context.Request.Url!.AbsolutePath.TrimStart('/'), out var content))
            {
                await context.Response.OutputStream.WriteAsync(content);
            }
            else
            {
                // An unknown name gets a 404 with an empty body.
                context.Response.StatusCode = 404;
            }

            // Each response is closed, whichever branch ran, so the client's request completes.
            context.Response.Close();
        }
    }

    /// <summary>
    /// Closing the listener ends IsListening, and the pending GetContextAsync then fails, which
    /// ends Serve.
    /// </summary>
    public void Dispose() => listener.Close();
}
