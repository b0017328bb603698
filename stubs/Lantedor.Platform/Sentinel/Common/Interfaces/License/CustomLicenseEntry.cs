// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.License.CustomLicenseEntry; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    /// <summary>
    /// A license entry that a plug-in defines; its value says how it is shown.
    /// </summary>
    public class CustomLicenseEntry : LicenseEntry
    {
        public CustomLicenseValue Value { get; set; }
    }
}
