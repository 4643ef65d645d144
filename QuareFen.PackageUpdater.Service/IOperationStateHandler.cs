namespace QuareFen.PackageUpdater.Service;

/// <summary>
/// Handles the action that need to be performed when specific <see cref="OperationState"/> is set through <see cref="PackageUpdateContext"/>.
/// </summary>
internal interface IOperationStateHandler
{
    /// <summary>
    /// Performs the needed action.
    /// </summary>
    /// <param name="context"><see cref="PackageUpdateContext"/> for controlling the flow.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> for cancellation purposes.</param>
    void Handle(PackageUpdateContext context, CancellationToken cancellationToken);
}
