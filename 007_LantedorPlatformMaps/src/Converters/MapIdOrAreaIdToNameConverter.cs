/*
 * Turns a map or area GUID into a display name, taking a map's associated area first and falling
 * back to a fixed localized string when no area remains.
 */
namespace Lantedor.Platform.Maps.Converters
{
    using System;
    using System.Globalization;
    using Lantedor.Platform.Maps.Helpers;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Windows.Data.Converters;

    /// <summary> Converter which get the area name from it's GUID or an undefined string when not available/>.</summary>
    public sealed class MapIdOrAreaIdToNameConverter : WorkspaceConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Guid incomingGuid && incomingGuid != Guid.Empty)
            {
                var guid = incomingGuid;
                // Only a map entity is replaced by its associated area. Other GUIDs, or a missing
                // Proxy, keep the incoming value.
                var map = Proxy?.EntityManager?.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap>(guid);

                if (map != null)
                {
                    guid = map.AssociatedArea;
                }
                // Guid.Empty here means a map without an associated area. It yields string 12212
                // rather than a name lookup.
                return guid == Guid.Empty ? TLanguage.GetString(12212) : MapsHelper.GetEntityName(Proxy, guid);
            }

            return null;
        }
    }
}
