/*
 * Start and stop control for one service, with its name used in logs.
 */
namespace QuareFen.Services
{
    internal interface IServiceRunner
    {
        string ServiceName { get; }
        void Start();
        void Stop();
    }
}
