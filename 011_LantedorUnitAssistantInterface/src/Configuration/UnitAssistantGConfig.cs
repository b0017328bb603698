using System.Collections.Generic;
using Lantedor.Configuration;
using Lantedor.Configuration.Core;
using Lantedor.UnitAssistant.Interface.Common;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    /// <summary>
    /// Configuration of the Unit Assistant server (DriverFactory).
    /// Configuration file : "UnitAssistant.xml".
    /// </summary>
    [ConfigurationClass( DefaultName = ConfigurationFilename )]
    public class UnitAssistantGConfig
    {
        #region Fields

        /// <summary>
        /// The configuration filename.
        /// </summary>
        public const string ConfigurationFilename = "UnitAssistant"; //code is dependent, do not change
        /// <summary>
        /// The root section name is the same text as the configuration filename; the section is
        /// loaded by this name in the static constructor.
        /// </summary>
        private const string ConfigurationRootSectionName = "UnitAssistant";

        #endregion

        /// <summary>
        /// gets or sets the list of module to load
        /// </summary>
        [ConfigurationCollection( Name = "ModuleInfos" ), ConfigurationCollectionItem( Name = "ModuleInfo" )]
        public List<ComponentInfo> ModuleInfos { get; set; }

        /// <summary>
        /// gets or sets if we use the Dlls directly in the installation path or if we search to the Modules directory. Feature for compatibility with previous Unit Assistant version.
        /// </summary>
        [ConfigurationProperty( Name = "UseLegacyModules", IsRequired = true, DefaultValue = false )]
        public bool UseLegacyModules { get; set; }

        /// <summary>
        /// Gets the default modules loaded (in cas the config file is empty)
        /// </summary>
        private static List<ComponentInfo> DefaultModules =>
            new List<ComponentInfo>
            {
                new ComponentInfo
                {
                    // The enrollment module is listed but turned off by default, so it is not
                    // loaded unless the configuration enables it.
                    IsEnabled = false,
                    AssemblyName = "Lantedor.UnitAssistant.Enrollment.dll",
                    TypeName = "Lantedor.UnitAssistant.Enrollment.EnrollmentModule"
                },
                new ComponentInfo
                {
                    IsEnabled = true,
                    AssemblyName = "Lantedor.UnitAssistant.Maintenance.dll",
                    TypeName = "Lantedor.UnitAssistant.Maintenance.MaintenanceModule"
                },
                new ComponentInfo
                {
                    IsEnabled = true,
                    AssemblyName = "Lantedor.UnitAssistant.Security.dll"
                },
                new ComponentInfo
                {
                    IsEnabled = true,
                    AssemblyName = "Lantedor.UnitAssistant.Diagnostic.dll"
                }
            };

		/// <summary>
		/// Assigned once in the static constructor and settable only from within this assembly.
		/// </summary>
		public static UnitAssistantGConfig Current { get; internal set; }

        /// <summary>
        /// Initializes static members of the <see cref="UnitAssistantGConfig"/> class.
        /// </summary>
        static UnitAssistantGConfig()
        {
            // Runs on first use of the type. If the section cannot be read, the type initializer
            // fails and later uses of the type throw a type initialization exception.
            SectionContainer<UnitAssistantGConfig>  container = GlobalConfigurationManager.Instance.GetSectionContainer< UnitAssistantGConfig>( ConfigurationRootSectionName);
            // Both a missing collection and an empty one fall back to the defaults, so a file that
            // lists no modules still loads the standard set.
            if (container.Section.ModuleInfos == null || container.Section.ModuleInfos.Count == 0)
            {
                // The default entries are written into the loaded section object itself, so the
                // fallback list is what Current exposes.
                container.Section.ModuleInfos = DefaultModules;
            }

			// Current always holds the section with ModuleInfos set to a non-empty list.
			Current = container.Section;
        }
    }
}
