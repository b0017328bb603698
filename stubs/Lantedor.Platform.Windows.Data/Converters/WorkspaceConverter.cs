// Stand-in for the host's Lantedor.Synergis.Windows.Data.Converters.WorkspaceConverter; the host is not shipped.
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Base of the converters that read entities through the workspace they are initialized with.
    /// </summary>
    public abstract class WorkspaceConverter : IValueConverter
    {
        public IWorkspace Workspace { get; private set; }

        public IDatastoreProxy Proxy => Workspace?.Proxy;

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
