/*
 * Holds the state machine for the update cycle and the data its steps pass along. It starts in the
 * finalize-previous-update step. Each Handle call runs the current handler once, and that handler
 * chooses the next state through the Set methods. The staged version and first shutdown attempt
 * time are filled when a pending update is found. Both are reset when checking restarts or when
 * deprecated packages must be uninstalled. The caller drives the loop and uses UpdateCheckInterval
 * to pace it.
 */
using System;
using System.Threading;

namespace QuareFen.PackageUpdater.Service;

internal class PackageUpdateContext
{
    private readonly ICheckForUpdateStateHandler checkForUpdateStateHandler;
    private readonly IUpdateRegisteredStateHandler updateRegisteredStateHandler;
    private readonly IRegisterStagedUpdateStateHandler registerStagedUpdateStateHandler;
    private readonly IFinalizePreviousPackageUpdateStateHandler finalizePreviousPackageUpdateStateHandler;
    private readonly IUninstallDeprecatedOptionalPackagesHandler uninstallDeprecatedOptionalPackagesHandler;
    
    /// <summary>
    /// Only the Set methods and the constructor change this. Handle never changes it itself, so a
    /// handler that sets no state is run again on the next call.
    /// </summary>
    private IOperationStateHandler operationState;

    /// <summary>
    /// Starts as default(DateTimeOffset), which equals DateTimeOffset.MinValue, the same value the
    /// reset methods use.
    /// </summary>
    public DateTimeOffset FirstShutdownAttemptDateTime { get; protected set; }

    /// <summary>
    /// The one-hour default is always replaced in the constructor by the provider's value.
    /// </summary>
    public TimeSpan UpdateCheckInterval { get; protected set; } = TimeSpan.FromHours(1);

    /// <summary>
    /// Version 0.0 marks that nothing is staged; the checking step passes this value to the update
    /// manager.
    /// </summary>
    public Version StagedVersion { get; protected set; } = new Version();

    public PackageUpdateContext(ICheckForUpdateStateHandler checkForUpdateStateHandler,
        IUpdateRegisteredStateHandler updateRegisteredStateHandler,
        IRegisterStagedUpdateStateHandler registerStagedUpdateStateHandler,
        IFinalizePreviousPackageUpdateStateHandler finalizePreviousPackageUpdateStateHandler,
        ICheckForPackageUpdateIntervalProvider checkForPackageUpdateIntervalProvider,
        IUninstallDeprecatedOptionalPackagesHandler uninstallDeprecatedOptionalPackagesHandler,
        IAppInfoProvider appInfoProvider)
    {
        this.checkForUpdateStateHandler = checkForUpdateStateHandler;
        this.updateRegisteredStateHandler = updateRegisteredStateHandler;
        this.registerStagedUpdateStateHandler = registerStagedUpdateStateHandler;
        this.finalizePreviousPackageUpdateStateHandler = finalizePreviousPackageUpdateStateHandler;
        this.uninstallDeprecatedOptionalPackagesHandler = uninstallDeprecatedOptionalPackagesHandler;

        // Read once here and never refreshed for the life of the context.
        this.CurrentVersion = appInfoProvider.GetAppVersion();

        this.operationState = finalizePreviousPackageUpdateStateHandler;

        this.UpdateCheckInterval = checkForPackageUpdateIntervalProvider.GetCheckForPackageUpdateInterval();
    }

    public Version CurrentVersion { get; }

    public void SetUpdateRegisteredState()
    {
        operationState = updateRegisteredStateHandler;
    }

    public void SetRegisterStagedUpdateState(Version version, DateTimeOffset dateTimeOffset)
    {
        operationState = registerStagedUpdateStateHandler;
        FirstShutdownAttemptDateTime = dateTimeOffset;
        StagedVersion = version;
    }

    public void SetUninstallDeprecatedOptionalPackagesState()
    {
        operationState = uninstallDeprecatedOptionalPackagesHandler;
        // Clearing the staged data here and in SetCheckForUpdateState means the next check starts
        // as if nothing were staged.
        FirstShutdownAttemptDateTime = DateTimeOffset.MinValue;
        StagedVersion = new Version();
    }

    public void SetCheckForUpdateState()
    {
        operationState = checkForUpdateStateHandler;
        FirstShutdownAttemptDateTime = DateTimeOffset.MinValue;
        StagedVersion = new Version();
    }

    public void Handle(CancellationToken cancellationToken)
    {
        operationState.Handle(this, cancellationToken);
    }

    /// <summary>
    /// These flags compare handler instances by reference, so they reflect exactly which injected
    /// handler is current.
    /// </summary>
    public bool IsCheckingForUpdates => operationState == checkForUpdateStateHandler;

    public bool IsFinalizingPreviousPackageUpdates => operationState == finalizePreviousPackageUpdateStateHandler;
}
