// Stand-in for the host's Lantedor.Platform.Interfaces.License.LicenseOption (an entry of LicenseOptionList); the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Platform.Interfaces.License
{
    /// <summary>
    /// One option of a license page: what the license grants and how much of it the system uses.
    /// </summary>
    public class LicenseOption
    {
        public LicenseOption(LicenseItem licenseItem, string name, int count, string value, bool isSupported, ImageSource icon)
        {
            LicenseItem = licenseItem;
            Name = name;
            Count = count;
            Value = value;
            IsSupported = isSupported;
            Icon = icon;
        }

        public LicenseItem LicenseItem { get; }

        public string Name { get; }

        public int Count { get; private set; }

        public string Value { get; }

        public bool IsSupported { get; }

        public ImageSource Icon { get; }

        public int Usage { get; private set; }

        /// <summary>
        /// Records the usage of the item in the system and the most the license allows.
        /// </summary>
        public void Update(int usage, int maxUsage)
        {
            Usage = usage;
            Count = maxUsage;
        }
    }
}
