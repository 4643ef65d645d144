/*
 * The service host's settings: appsettings.json beside the executable, where environment variables
 * (Section__Key) override a key. Keys are read in the section:key form.
 */
using Microsoft.Extensions.Configuration;
using QuareFen.Core.Configuration;

internal class ServiceHostConfiguration : IReadOnlyConfiguration
{
    private readonly IConfigurationRoot configuration = new ConfigurationBuilder()
        .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), optional: false)
        .AddEnvironmentVariables()
        .Build();

    public string? this[string key] => configuration[key];

    public bool TryReadValue<T>(string key, out T value)
    {
        value = default!;
        try
        {
            if (configuration[key] == null)
            {
                return false;
            }

            value = configuration.GetValue<T>(key)!;
            return true;
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }
}
