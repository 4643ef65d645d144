/*
 * Races an asynchronous operation against a delay and returns the operation's result if it
 * finishes first; otherwise it throws TimeoutException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QuareFen.PackageUpdater.Service;

class AsyncMethodExecutor
{
    public static async Task<T> ExecuteWithTimeoutAsync<T>(Func<Task<T>> asyncMethod, TimeSpan timeout,
        CancellationToken cancellationToken)
    {
        using var delayCts = new CancellationTokenSource();

        using var linkedCts =
            CancellationTokenSource.CreateLinkedTokenSource(delayCts.Token, cancellationToken);
        var delay = Task.Delay(timeout, linkedCts.Token);

        // The operation is started without any token, so after a timeout it keeps running, because
        // only the delay is cancelled.
        var task = asyncMethod();
        var completedTask = await Task.WhenAny(task, delay).ConfigureAwait(false);

        if (completedTask == task)
        {
            delayCts.Cancel();
            
            return await task.ConfigureAwait(false);
        }

        // Cancelling the caller's token ends the delay early, so cancellation also surfaces here
        // as TimeoutException, not OperationCanceledException.
        throw new TimeoutException("The operation has timed out.");
    }
}
