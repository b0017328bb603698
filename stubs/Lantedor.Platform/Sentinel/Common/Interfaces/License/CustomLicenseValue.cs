// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.License.CustomLicenseValue; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class CustomLicenseValue
    {
        public string Name { get; set; }

        /// <summary>
        /// The license section (a GUID string) the entry belongs to.
        /// </summary>
        public string GroupName { get; set; }

        public int Count { get; set; }

        public string ItemIconUri { get; set; }

        public byte[] ItemIcon64 { get; set; }
    }
}
