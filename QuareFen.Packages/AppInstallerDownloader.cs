/*
 * Downloads an .appinstaller file over HTTP and reads it; a failed request throws
 * HttpRequestException.
 */
namespace QuareFen.Packages;

public interface IAppInstallerDownloader
{
    Task<AppInstaller> DownloadAsync(Uri appInstallerUri, CancellationToken cancellationToken);
}

public class AppInstallerDownloader : IAppInstallerDownloader
{
    /// <summary>
    /// One HttpClient is shared by every instance and every download, not created per call.
    /// </summary>
    private static readonly HttpClient HttpClient = new();

    public async Task<AppInstaller> DownloadAsync(Uri appInstallerUri, CancellationToken cancellationToken)
    {
        using var response = await HttpClient.GetAsync(appInstallerUri, cancellationToken).ConfigureAwait(false);
        // Checked before the body is read, so Load only ever parses a response that has a success
        // status.
        response.EnsureSuccessStatusCode();
        using var stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
        // Load reads the whole stream before the using declarations dispose it and the response.
        return AppInstaller.Load(stream);
    }
}
