/*
 * Thread body that receives the cancellation token boxed as the thread start argument.
 */
namespace QuareFen.Services.Execution
{
    internal interface IServiceExecutionWorker
    {
        void Run(object? param);
    }
}
