// Stand-in for the host's Lantedor.Configuration.GlobalConfigurationManager; the host is not shipped.
namespace Lantedor.Configuration
{
    public partial class GlobalConfigurationManager
    {
        /// <summary>
        /// The section of the program's own configuration file; this stand-in gives its defaults.
        /// </summary>
        public T GetExeConfigurationSection<T>() where T : class, new() => new T();
    }
}
