// Stand-in for the host's Lantedor.Workspace.Options.IOptionsExtension; the host is not shipped.
using System.Windows;

namespace Lantedor.Workspace.Options
{
    public partial interface IOptionsExtension
    {
        DependencyProperty GetDependencyProperty(string name);

        void RegisterPropertyChangedCallback(string name, PropertyChangedCallback callback);
    }
}
