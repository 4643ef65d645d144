/*
 * A host whose Run blocks until all its services have stopped.
 */
namespace QuareFen.Services
{
    public interface IServiceHost
    {
        void Run();
    }
}
