/*
 * Registers the already staged update for the app's package family through the Windows
 * PackageManager, forcing running app instances to shut down, and reports failures to the logger
 * and telemetry.
 */
using System.Runtime.InteropServices;
using Windows.Management.Deployment;
using QuareFen.Telemetry;

namespace QuareFen.PackageUpdater.Service;

internal class PackageUpdateRegistrar : IPackageUpdateRegistrar
{
    private readonly IPackageUpdaterLogger logger;
    private readonly IAppInfoProvider appInfoProvider;
    private readonly ITelemetry telemetry;

    public PackageUpdateRegistrar(IPackageUpdaterLogger logger, IAppInfoProvider appInfoProvider, ITelemetry telemetry)
    {
        this.logger = logger;
        this.appInfoProvider = appInfoProvider;
        this.telemetry = telemetry;
    }

    public bool TryRegisterPackageUpdate(CancellationToken cancellationToken)
    {
        PackageManager packageManager = new();
        DeploymentResult? deploymentResult = null;
        bool operationSucceeded = false;

        try
        {
            using var cancellationTokenSource = new CancellationTokenSource();

            async Task<DeploymentResult> RegisterPackageAsync()
            {
                // The WinRT operation is turned into a Task and blocked on inside Task.Run, so
                // that wait happens on a thread-pool thread rather than the caller's.
                return await Task.Run(() => packageManager.RegisterPackageByFamilyNameAsync(appInfoProvider.GetAppFamilyName(), null, DeploymentOptions.ForceApplicationShutdown, packageManager.GetDefaultPackageVolume(), null).AsTask(cancellationTokenSource.Token).GetAwaiter().GetResult());
            }

            // A 15-minute timeout and the caller's token are passed to the wrapper; an
            // OperationCanceledException from the wait is swallowed below and leaves no result.
            Task<DeploymentResult> registerTask = AsyncMethodExecutor.ExecuteWithTimeoutAsync(RegisterPackageAsync, TimeSpan.FromMinutes(15), cancellationToken);

            registerTask.Wait(cancellationToken);
            deploymentResult = registerTask.Result;
        }
        catch (OperationCanceledException) { }
        catch (COMException ex)
        {
            logger.LogError(ex);
            telemetry.SendComException(ex);
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex);
            this.telemetry.SendException(ex);
        }
        finally
        {
            if (deploymentResult == null)
            {
                // An exception, a time-out or a cancellation left no result: no success.
                operationSucceeded = false;
            }
            else if (deploymentResult.ExtendedErrorCode == null && string.IsNullOrEmpty(deploymentResult.ErrorText))
            {
                operationSucceeded = true;
            }
            else
            {
                operationSucceeded = false;
                this.logger.LogError($"PackageRegistration failed.\n DeploymentResult.ErrorText: {deploymentResult.ErrorText}\n DeploymentResult.ExtendedErrorCode: {deploymentResult?.ExtendedErrorCode?.Message}");

                // With an extended error code, the text and code are sent together as an
                // exception; without one, only the text is sent, at critical severity.
                if (deploymentResult.ExtendedErrorCode != null)
                {
                    this.telemetry.SendException(deploymentResult.ErrorText, deploymentResult.ExtendedErrorCode);
                }
                else
                {
                    this.telemetry.SendMessage(deploymentResult.ErrorText, SeverityLevel.Critical);
                }
            }
        }

        return operationSucceeded;
    }
}
