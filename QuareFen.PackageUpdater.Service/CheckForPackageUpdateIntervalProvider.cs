/*
 * Decides how often to check for package updates. A test configuration value takes precedence over
 * the regular UpdateSettings value, and the result is returned as a span of whole minutes.
 */
using System;
using QuareFen.Configuration;
using QuareFen.Core.Configuration;

namespace QuareFen.PackageUpdater.Service;

class CheckForPackageUpdateIntervalProvider : ICheckForPackageUpdateIntervalProvider
{
    private readonly IReadOnlyConfiguration configuration;
    private readonly ITestConfiguration testConfiguration;

    public CheckForPackageUpdateIntervalProvider(IReadOnlyConfiguration configuration,
        ITestConfiguration testConfiguration)
    {
        this.configuration = configuration;
        this.testConfiguration = testConfiguration;
    }

    public TimeSpan GetCheckForPackageUpdateInterval()
    {
        var testIntervalIsSet = testConfiguration.TryReadValue("CheckForUpdateInMinutes", out int interval);
        if (!testIntervalIsSet)
        {
            configuration.TryReadValue("UpdateSettings:CheckForUpdateInMinutes", out interval);
        }
        
        // Floors the value at one minute, so 0 or a negative setting such as -5 becomes a
        // one-minute interval; whatever an unsuccessful read leaves in interval is caught by this
        // floor too.
        interval = Math.Max(1, interval);
        
        return TimeSpan.FromMinutes(interval);
    }
}
