/*
 * A background task run on a worker thread and disposed after each run.
 */
namespace QuareFen.Services
{
    public interface IService : IDisposable
    {
        public void Run(CancellationToken cancellationToken);
    }
}
