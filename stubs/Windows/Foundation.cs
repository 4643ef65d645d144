/*
 * Stand-in for the Windows Runtime async types (Windows.Foundation): an operation wraps a Task, so
 * AsTask and awaiting it behave as on Windows; and the runtime's typed event handler.
 */
using System.Runtime.CompilerServices;

namespace Windows.Foundation
{
    public interface IAsyncOperation<TResult>
    {
        Task<TResult> AsTask(CancellationToken cancellationToken = default);
    }

    public interface IAsyncOperationWithProgress<TResult, TProgress> : IAsyncOperation<TResult>
    {
    }

    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    internal sealed class AsyncOperation<TResult, TProgress>(Func<CancellationToken, Task<TResult>> start) : IAsyncOperationWithProgress<TResult, TProgress>
    {
        public Task<TResult> AsTask(CancellationToken cancellationToken = default) => start(cancellationToken);
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> operation) => operation.AsTask().GetAwaiter();
    }
}
