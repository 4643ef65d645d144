/*
 * Stand-in for the maker's clock contract (QuareFen.Core.Contracts.Interfaces) and the process
 * and application names the containers are set up with (QuareFen.Constants).
 */
namespace QuareFen.Core.Contracts.Interfaces
{
    public interface IDateTimeProvider
    {
        DateTime UtcNow { get; }
    }

    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}

namespace QuareFen.Constants
{
    public enum ProcessType
    {
        MainProcess,
        Notifier,
    }

    public enum ApplicationID
    {
        PdfEditor,
    }

    /// <summary>
    /// A product and the modules installed with it.
    /// </summary>
    public sealed record ProductModulesPair(string Product, IReadOnlyList<string> Modules);

    public static class InstallConfigurationDataConstants
    {
        public static readonly ProductModulesPair MobiPdfDefaultProductModulesPair = new("MobiPDF", new[] { "PdfEditor" });
    }
}
