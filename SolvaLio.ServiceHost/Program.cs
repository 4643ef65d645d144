/*
 * Starts the service host: creates the composition and runs its root, which holds the
 * single-instance lock while the host runs its services.
 */
namespace SolvaLio.ServiceHost;

internal static class Program
{
    private static void Main()
    {
        new Composition().Root.Run();
    }
}
