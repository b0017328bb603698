// Stand-in for the host's Lantedor.Platform.Interfaces.License.LicenseOptionList; the host is not shipped.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Lantedor.Platform.Interfaces.License
{
    /// <summary>
    /// The options a license page shows: each entry is added with its name, its licensed value and its icon.
    /// </summary>
    public class LicenseOptionList : ObservableCollection<LicenseOption>
    {
        public void AddLicenseInfo(LicenseItem item, string name, bool isEnabled, ImageSource icon)
        {
            Add(new LicenseOption(item, name, isEnabled ? 1 : 0, isEnabled.ToString(), isEnabled, icon));
        }

        public void AddLicenseInfo(LicenseItem item, string name, int count, ImageSource icon)
        {
            Add(new LicenseOption(item, name, count, count.ToString(), count > 0, icon));
        }

        public void AddLicenseInfo(LicenseItem item, string name, string value, ImageSource icon)
        {
            Add(new LicenseOption(item, name, 0, value, !string.IsNullOrEmpty(value), icon));
        }
    }
}
