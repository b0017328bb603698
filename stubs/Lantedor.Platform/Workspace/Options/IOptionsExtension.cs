// Stand-in for the host's Lantedor.Workspace.Options.IOptionsExtension; the host is not shipped.
using System.Windows;

namespace Lantedor.Workspace.Options
{
    /// <summary>
    /// A group of workspace options; values by option name.
    /// </summary>
    public interface IOptionsExtension
    {
        object this[string name] { get; set; }

        DependencyProperty GetDependencyProperty(string name);

        void RegisterPropertyChangedCallback(string name, PropertyChangedCallback callback);

        void UnregisterPropertyChangedCallback(string name, PropertyChangedCallback callback);
    }
}
