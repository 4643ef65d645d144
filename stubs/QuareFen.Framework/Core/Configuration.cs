/*
 * Stand-in for the maker's configuration contracts (QuareFen.Core.Configuration,
 * QuareFen.Configuration): read-only keyed settings, and the QA test configuration read from
 * TestConfiguration.xml in the product's data folder (one element per key).
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace QuareFen.Core.Configuration
{
    public interface IReadOnlyConfiguration
    {
        string? this[string key] { get; }

        bool TryReadValue<T>(string key, out T value);
    }
}

namespace QuareFen.Configuration
{
    public interface ITestConfiguration
    {
        bool TryReadValue<T>(string key, out T value);
    }

    public class TestConfiguration(string filePath) : ITestConfiguration
    {
        public bool TryReadValue<T>(string key, out T value)
        {
            value = default!;
            var text = File.Exists(filePath) ? XDocument.Load(filePath).Root?.Element(key)?.Value : null;
            if (text == null)
            {
                return false;
            }

            try
            {
                value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text)!;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
