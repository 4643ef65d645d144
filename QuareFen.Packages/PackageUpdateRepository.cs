/*
 * Keeps what the updater must remember between runs in a JSON file: the first uninstall attempt
 * date, the last known version and the date the current update was first staged.
 */
using System.Globalization;
using System.Text.Json;

namespace QuareFen.Packages;

public interface IPackageUpdateRepository
{
    bool TryReadFirstUninstallAttemptDate(out DateTimeOffset date);

    void WriteFirstUninstallAttemptDate(DateTimeOffset date);

    void ClearFirstUninstallAttemptDate();

    bool TryReadLastKnownVersion(out Version version);

    void WriteLastKnownVersion(Version version);

    bool TryReadLastStagedVersionDate(out DateTimeOffset date);

    void WriteLastStagedVersionDate(DateTimeOffset date);

    void ClearStagedPackageDate();
}

/// <summary>
/// Every read reopens the file and every write rewrites it in full. Nothing is cached between
/// calls, so the file is the only state.
/// </summary>
public class PackageUpdateRepository(string filePath) : IPackageUpdateRepository
{
    private const string FirstUninstallAttemptDate = nameof(FirstUninstallAttemptDate);
    private const string LastKnownVersion = nameof(LastKnownVersion);
    private const string LastStagedVersionDate = nameof(LastStagedVersionDate);

    public bool TryReadFirstUninstallAttemptDate(out DateTimeOffset date) => TryReadDate(FirstUninstallAttemptDate, out date);

    /// <summary>
    /// Dates are written in the round-trip "O" format, which keeps the offset. TryReadDate parses
    /// them back with the invariant culture.
    /// </summary>
    public void WriteFirstUninstallAttemptDate(DateTimeOffset date) => Write(FirstUninstallAttemptDate, date.ToString("O"));

    public void ClearFirstUninstallAttemptDate() => Write(FirstUninstallAttemptDate, null);

    public bool TryReadLastKnownVersion(out Version version)
    {
        // A missing key and unparsable text both leave version null and return false.
        version = Read().TryGetValue(LastKnownVersion, out var text) && Version.TryParse(text, out var read) ? read : null;
        return version != null;
    }

    public void WriteLastKnownVersion(Version version) => Write(LastKnownVersion, version.ToString());

    public bool TryReadLastStagedVersionDate(out DateTimeOffset date) => TryReadDate(LastStagedVersionDate, out date);

    public void WriteLastStagedVersionDate(DateTimeOffset date) => Write(LastStagedVersionDate, date.ToString("O"));

    /// <summary>
    /// Removes the key that WriteLastStagedVersionDate sets.
    /// </summary>
    public void ClearStagedPackageDate() => Write(LastStagedVersionDate, null);

    private bool TryReadDate(string key, out DateTimeOffset date)
    {
        // Left as default when the key is missing. A failed TryParse also leaves it default.
        date = default;
        return Read().TryGetValue(key, out var text) && DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }

    private Dictionary<string, string> Read()
    {
        // A missing file reads as an empty dictionary, so every Try method returns false until the
        // first write.
        return File.Exists(filePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))! : [];
    }

    private void Write(string key, string? value)
    {
        // Read-modify-write: the whole dictionary is reloaded and saved back, so the other keys
        // are kept.
        var values = Read();
        // A null value removes the key instead of storing null, which is how the Clear methods
        // work. Clearing a key that is absent rewrites the file unchanged.
        if (value == null)
        {
            values.Remove(key);
        }
        else
        {
            values[key] = value;
        }

        // The directory is created first, so the first write succeeds even if the directory does
        // not exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath))!);
        File.WriteAllText(filePath, JsonSerializer.Serialize(values));
    }
}
