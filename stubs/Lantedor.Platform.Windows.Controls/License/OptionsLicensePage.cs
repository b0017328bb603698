// Stand-in for the host's Lantedor.Platform.Windows.Controls.License.OptionsLicensePage; the host is not shipped.
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// A page of the license options: it shows its presenter's license items.
    /// </summary>
    public class OptionsLicensePage : UserControl
    {
        public OptionsLicensePagePresenter Presenter
        {
            get { return (OptionsLicensePagePresenter)DataContext; }
            set { DataContext = value; }
        }

        public void Initialize(IWorkspace workspace)
        {
            Presenter?.Initialize(workspace);
        }
    }
}
