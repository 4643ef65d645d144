/*
 * Single-instance gate that yields a service host only when its named lock is taken.
 */
namespace QuareFen.Services
{
    public interface IServiceHostEnvironment : IDisposable
    {
        bool TryStartExclusive(string name, out IServiceHost serviceHost);        
    }
}
