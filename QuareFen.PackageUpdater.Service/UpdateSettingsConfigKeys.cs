/*
 * Configuration keys for update settings. Both UpdateDownloader and the uninstall handler read
 * ApplicationNameKeyName to build the update URI.
 */
namespace QuareFen.PackageUpdater.Service;

public static class UpdateSettingsConfigKeys
{
    public const string ApplicationNameKeyName = "UpdateSettings:ApplicationName";
    public const string CheckForUpdateInMinutesKeyName = "UpdateSettings:CheckForUpdateInMinutes";
    public const string LaunchAppAfterUpdateKeyName = "UpdateSettings:LaunchAppAfterUpdate";
}
