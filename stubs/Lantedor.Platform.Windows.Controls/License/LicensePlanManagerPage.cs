// Stand-in for the host's Lantedor.Platform.Windows.Controls.License.LicensePlanManagerPage; the host is not shipped.
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.License
{
    public class LicensePlanManagerPage : UserControl
    {
        public void Initialize(IWorkspace workspace)
        {
        }
    }
}
