using Lantedor.FeatureManagement;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    /// <summary>
    /// Represents all feature flags declared in UnitAssistantInterface.
    /// </summary>
    public class UnitAssistantFeatureFlags
    {
        /// <summary>
        /// Each category exposes an Instance accessor; here every read of Instance creates a new
        /// object.
        /// </summary>
        public class Agents: FeatureFlagCategory
        {
            /// <summary>
            /// Expression-bodied, so each access returns a new Agents object rather than a cached
            /// one.
            /// </summary>
            public static Agents Instance => new Agents();

            /// <summary>
            /// Force the unit assistant to use dns resolution even for discovered units (in UAC sync & firmware upgrade tasks)
            /// </summary>
            [FeatureFlag( "Agent dns cache", DefaultValue = true )]
            [FeatureFlagWorkItem( 2737024 )]
            public bool AgentDnsCache => GetValue();

            /// <summary>
            /// Decides the loading strategy of the feature loader.
            /// Perishable: load the features from the UAS, then load the perishable or the offline version from the cache file if it is not a regular feature. It ensures that a feature that was once granted can no longer be granted by the options in the task by default.
            /// </summary>
            [FeatureFlag( "Perishable feature factory", DefaultValue = true )]
            [FeatureFlagWorkItem( 2759241 )]
            public bool PerishableFeatureFactory => GetValue();
            
            /// <summary>
            /// Initializes advanced settings from registry if not yet defined in XML. This is required for upgraded UAs
            /// after installation.
            /// </summary>
            [FeatureFlag( "Agent advanced settings initialization", DefaultValue = true )]
            [FeatureFlagWorkItem( 2762527 )]
            public bool AgentAdvancedSettingsInitialization => GetValue();
        }
        
        public class CertificateManagement: FeatureFlagCategory
        {
            /// <summary>
            /// Returns a new object on every access, like the other categories built with an arrow.
            /// </summary>
            public static CertificateManagement Instance => new CertificateManagement();

            /// <summary>
            /// Disable the UAR certificate validity period to allow setting an infinite expiration date.
            /// </summary>
            [FeatureFlag( "Disable UAR certificate validity period. The PKI will set the certificate expiration date according to its policy.", DefaultValue = true )]
            [FeatureFlagWorkItem( 2863384 )]
            public bool DisableUARCertificateValidityPeriod => GetValue();

            /// <summary>
            /// Enable the Advanced Certificate Monitoring UI toggle for the role configuration.
            /// </summary>
            [FeatureFlag( "Show the Advanced Certificate Monitoring toggle in the UI for the role settings.", DefaultValue = false )]
            [FeatureFlagWorkItem( 3013908 )]
            public bool AdvancedCertificateMonitoringUI => GetValue();
        }
        
        /// <summary>
        /// This category has an Instance accessor but declares no flags yet.
        /// </summary>
        public class Commands : FeatureFlagCategory
        {
            public static Commands Instance => new Commands();
            
        }

        public class Generalization : FeatureFlagCategory
        {
            /// <summary>
            /// Unlike most categories here, this one is created once and the same object is
            /// returned on every access.
            /// </summary>
            public static Generalization Instance { get; } = new Generalization();
            
            /// <summary>
            /// Splits the View/export unit passwords privilege into 3 new privileges - one for units belonging to the
            /// Access control, License plate recognition and Intrusion detection features.
            /// </summary>
            [FeatureFlag( "Splits the View/export unit passwords privilege by adding 3 new privileges (AC, ALPR and intrusion).", DefaultValue = false )]
            [FeatureFlagWorkItem( 2617329 )]
            public bool SplitViewExportPasswordsPrivilege => GetValue();
        }
        
        /// <summary>
        /// Declares no flags; Instance creates a new object on every access.
        /// </summary>
        public class Persistence: FeatureFlagCategory
        {
            public static Persistence Instance => new Persistence();
        }

        public class UserManagement:FeatureFlagCategory
        {
            /// <summary>
            /// A new object is created each time Instance is read.
            /// </summary>
            public static UserManagement Instance => new UserManagement();

            /// <summary>
            /// Enable the confirmation warning when user wants to change a new password for units existing in the hardware inventory.
            /// </summary>
            [FeatureFlag( "Displays a confirmation dialog when changing units password in hardware inventory", DefaultValue = true )]
            [FeatureFlagWorkItem(2596153)]
            public bool UnitsPasswordChangeConfirmationWarning => GetValue();
            
            /// <summary>
            /// Activates the password backup cleanup process that cleans up stale passwords from the is-database.
            /// </summary>
            [FeatureFlag("Delete password backups of non-existent units", DefaultValue = true)]
            [FeatureFlagWorkItem(2763256)]
            public bool DeletePasswordBackupsForNonExistentUnits => GetValue();

        }


        /// <summary>
        /// Declares no flags; each access to Instance returns a new object.
        /// </summary>
        public class Diagnostics: FeatureFlagCategory
        {
            public static Diagnostics Instance => new Diagnostics();
        }
        
    }

}
