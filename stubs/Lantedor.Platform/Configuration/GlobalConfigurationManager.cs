// Stand-in for the host's Lantedor.Configuration.GlobalConfigurationManager; the host is not shipped.
using Lantedor.Configuration.Core;

namespace Lantedor.Configuration
{
    /// <summary>
    /// Reads configuration sections. This stand-in reads no file: every section has its default
    /// values.
    /// </summary>
    public class GlobalConfigurationManager
    {
        public static GlobalConfigurationManager Instance { get; } = new GlobalConfigurationManager();

        public static T GetConfigurationSection<T>(string sectionName) where T : class, new() => new T();

        public SectionContainer<T> GetSectionContainer<T>(string sectionName) where T : class, new() => new SectionContainer<T>(new T());

        /// <summary>
        /// The section of the program's own configuration file; this stand-in gives its defaults.
        /// </summary>
        public T GetExeConfigurationSection<T>() where T : class, new() => new T();
    }
}
