/*
 * Stages a new package version through the Windows PackageManager and reports success as a bool.
 * TryStagePackageUpdate loops only on timeout: each timed-out attempt is logged and sent to
 * telemetry, then followed by a 15-minute pause and another try, with no limit on how many.
 * Cancellation, COM errors and other exceptions end the loop with no result, which yields false.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;
using System.Runtime.InteropServices;
using Windows.Management.Deployment;

namespace QuareFen.PackageUpdater.Service;

internal class UpdateStager : IUpdateStager
{
    private readonly IPackageUpdaterLogger logger;
    private readonly ITelemetry telemetry;

    public UpdateStager(IPackageUpdaterLogger logger, ITelemetry telemetry)
    {
        this.logger = logger;
        this.telemetry = telemetry;
    }

    public bool TryStagePackageUpdate(Uri packageUri, IEnumerable<Uri> dependencyPackageUris, IEnumerable<Uri> packageUrisToInstall, CancellationToken cancellationToken)
    {
        DeploymentResult? result = null;
        bool stagingSucceeded = false;
        bool retry = true;

        while (retry)
        {
            // Cleared at the start of each pass so that only the timeout branch can cause another
            // iteration.
            retry = false;

            try
            {
                result = StagePackageAsync(packageUri, dependencyPackageUris, packageUrisToInstall, cancellationToken)
                    .GetAwaiter()
                    .GetResult();
            }
            catch (OperationCanceledException)
            {
            }
            catch (TimeoutException)
            {
                logger.LogInfo($"UpdateStager: A timeout has occurred during package staging, retry has been scheduled.");
                telemetry.SendMessage("UpdateStager timeout", SeverityLevel.Information, true);

                // A cancellation during this pause ends the loop, so the method returns false.
                retry = !cancellationToken.WaitHandle.WaitOne(TimeSpan.FromMinutes(15));
                continue;
            }
            catch (COMException comException)
            {
                logger.LogError(comException);
                telemetry.SendComException(comException);
            }
            catch (Exception genericEx)
            {
                logger.LogError(genericEx);
                telemetry.SendException(genericEx);
            }
        }

        // result stays null after cancellation or any caught exception, so the method returns
        // false.
        if (result is not null)
        {
            // A returned DeploymentResult still counts as a failure when it carries an extended
            // error code.
            if (result.ExtendedErrorCode is null)
            {
                stagingSucceeded = true;
            }
            else
            {
                logger.LogError(result.ExtendedErrorCode);
                telemetry.SendException(result.ExtendedErrorCode);
            }
        }

        return stagingSucceeded;
    }

    /// <summary>
    /// Creates a new PackageManager for each call and stages onto the default package volume. It
    /// passes null for the optional package family-name list and the extra package URIs as the last
    /// argument. The 45-minute limit and the caller's token go to
    /// AsyncMethodExecutor.ExecuteWithTimeoutAsync; when it gives up, the staging is cancelled, so
    /// a retry never runs beside it.
    /// </summary>
    private async Task<DeploymentResult> StagePackageAsync(Uri packageUri, IEnumerable<Uri> dependencyPackageUris, IEnumerable<Uri> packageUrisToInstall, CancellationToken cancellationToken)
    {
        PackageManager packageManager = new();

        using var cts = new CancellationTokenSource();

        try
        {
            return await AsyncMethodExecutor.ExecuteWithTimeoutAsync(async () =>
                    await packageManager.StagePackageAsync(
                        packageUri,
                        dependencyPackageUris,
                        DeploymentOptions.None,
                        packageManager.GetDefaultPackageVolume(),
                        null,
                        packageUrisToInstall).AsTask(cts.Token).ConfigureAwait(false),
                    TimeSpan.FromMinutes(45),
                    cancellationToken
                ).ConfigureAwait(false);
        }
        catch (TimeoutException)
        {
            cts.Cancel();
            throw;
        }
    }
}
