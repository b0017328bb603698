// Stand-in for the host's Lantedor.Workspace.Options.IOptionsExtension; the host is not shipped.
using System.Windows;

namespace Lantedor.Workspace.Options
{
    public partial interface IOptionsExtension
    {
        void UnregisterPropertyChangedCallback(string name, PropertyChangedCallback callback);
    }
}
