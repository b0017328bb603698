// Stand-in for the host's Lantedor.Synergis.Windows.Data.Converters.MultiWorkspaceConverter; the host is not shipped.
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Base of the multi-value converters that read entities through the workspace.
    /// </summary>
    public abstract class MultiWorkspaceConverter : IMultiValueConverter
    {
        public IWorkspace Workspace { get; set; }

        public IDatastoreProxy Proxy => Workspace?.Proxy;

        public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
