// Stand-in for the host's Lantedor.Synergis.Windows.Data.Configurations.UnitEnrollmentConfiguration; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Configurations
{
    public class UnitEnrollmentConfiguration
    {
        public static UnitEnrollmentConfiguration Default { get; } = new UnitEnrollmentConfiguration();

        public bool IsEnabledInSecurityDesk { get; set; }
    }
}
