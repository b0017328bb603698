using Lantedor.Configuration;
using Lantedor.UnitAssistant.Interface.Common;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    /// <summary>
    /// Information to load or not a module
    /// </summary>
    [ConfigurationClass]
    public class ComponentInfo : IComponentInfo
    {
        /// <summary>
        /// <see cref="IModuleInfo.IsEnabled"/>
        /// </summary>
        [ConfigurationProperty(Name = "IsEnabled", IsRequired = false, DefaultValue = true)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// <see cref="IComponentInfo.AssemblyName"/>
        /// </summary>
        [ConfigurationProperty(Name = "AssemblyName", IsRequired = true, DefaultValue = "")]
        public string AssemblyName { get; set; } = string.Empty;

        /// <summary>
        /// <see cref="IModuleInfo.TypeName"/>
        /// </summary>
        [ConfigurationProperty(Name = "TypeName", IsRequired = true, DefaultValue = "")]
        public string TypeName { get; set; } = string.Empty;

        /// <summary>
        /// <see cref="IComponentInfo.IsValid"/>
        /// </summary>
        public bool IsValid()
        {
            // Both names are needed to locate and create the module type, so an entry missing
            // either one is reported as invalid.
            return !string.IsNullOrEmpty(AssemblyName) && !string.IsNullOrEmpty(TypeName);
        }
    }
}
