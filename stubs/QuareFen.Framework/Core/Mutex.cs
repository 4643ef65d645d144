/*
 * Stand-in for the maker's cross-process mutex (QuareFen.Core) over a named
 * System.Threading.Mutex. A wait beside a cancellation handle throws on Linux, so the cancellable
 * wait polls.
 */
namespace QuareFen.Core
{
    public interface ICrossProcessSynchronizationMutex : IDisposable
    {
        bool WaitOne(int millisecondsTimeout);
        bool WaitOne(CancellationToken cancellationToken);
        void ReleaseMutex();
    }

    public interface IMutexFactory
    {
        ICrossProcessSynchronizationMutex CreateCrossProcessSynchronizationMutex(string name);
    }

    public class MutexFactory : IMutexFactory
    {
        public ICrossProcessSynchronizationMutex CreateCrossProcessSynchronizationMutex(string name) => new CrossProcessSynchronizationMutex(name);
    }

    /// <summary>
    /// A named mutex shared by the processes; CreatedNew tells whether this one made it.
    /// </summary>
    public sealed class CrossProcessSynchronizationMutex : ICrossProcessSynchronizationMutex
    {
        private readonly Mutex mutex;

        public CrossProcessSynchronizationMutex(string name)
        {
            mutex = new Mutex(false, name, out var createdNew);
            CreatedNew = createdNew;
        }

        public bool CreatedNew { get; }

        public bool WaitOne(int millisecondsTimeout)
        {
            try
            {
                return mutex.WaitOne(millisecondsTimeout);
            }
            catch (AbandonedMutexException)
            {
                // The holder ended without releasing it; the wait has acquired it.
                return true;
            }
        }

        public bool WaitOne(CancellationToken cancellationToken)
        {
            while (!WaitOne(100))
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            return true;
        }

        public void ReleaseMutex() => mutex.ReleaseMutex();

        public void Dispose() => mutex.Dispose();
    }
}
