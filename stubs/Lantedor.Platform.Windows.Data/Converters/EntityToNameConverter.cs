// Stand-in for the host's Lantedor.Synergis.Windows.Data.Converters.EntityToNameConverter; the host is not shipped.
using System;
using System.Globalization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Shows an entity (or an entity id) by its name.
    /// </summary>
    public class EntityToNameConverter : WorkspaceConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IBOEntity entity)
            {
                return entity.Name;
            }

            if (value is Guid id)
            {
                return Proxy?.EntityManager?.GetEntity<IBOEntity>(id)?.Name ?? string.Empty;
            }

            return value;
        }
    }
}
