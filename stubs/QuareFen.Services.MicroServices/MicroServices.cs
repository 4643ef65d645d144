/*
 * Stand-ins for two of the maker's host services (QuareFen.Services.MicroServices): the docked
 * modules rollout, which draws each rollout value once with its configured percentage and records
 * it in the registry, and the Office add-in removal, which has no add-in to remove off Windows.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Windows.Registries;
using QuareFen.Services;

namespace QuareFen.Services.MicroServices
{
    public sealed record DockedModulesRolloutConfiguration(string RegistryPath, string NewUsersValueName, string ExistingUsersValueName, int[] Percentages);

    public class DockedModulesRolloutRecorder(DockedModulesRolloutConfiguration configuration)
    {
        private readonly RegistryKey key = new(configuration.RegistryPath);

        public bool TryRead(string valueName, out int value) => key.TryGetValue(valueName, out value);

        public void Record(string valueName, int value) => key.SetValue(valueName, value);
    }

    public class DockedModulesRolloutService(ILogger logger, DockedModulesRolloutConfiguration configuration, DockedModulesRolloutRecorder recorder) : IService
    {
        public void Run(CancellationToken cancellationToken)
        {
            string[] valueNames = [configuration.NewUsersValueName, configuration.ExistingUsersValueName];
            for (int i = 0; i < valueNames.Length; i++)
            {
                if (!recorder.TryRead(valueNames[i], out int value))
                {
                    value = Random.Shared.Next(100) < configuration.Percentages[i] ? 1 : 0;
                    recorder.Record(valueNames[i], value);
                }

                logger.LogInfo($"DockedModulesRolloutService: {valueNames[i]} = {value}");
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed record MicrosoftOfficeAddinDeploymentOptions(string ManagerExecutable, string BootstrapName, string RegistryPath, string[] AddinIds, string? InstallerPath);

    public class MicrosoftOfficeAddinRemovalService(ILogger logger, MicrosoftOfficeAddinDeploymentOptions options) : IService
    {
        public void Run(CancellationToken cancellationToken) => logger.LogInfo($"MicrosoftOfficeAddinRemovalService: no {options.ManagerExecutable} here, nothing to remove.");

        public void Dispose()
        {
        }
    }
}
