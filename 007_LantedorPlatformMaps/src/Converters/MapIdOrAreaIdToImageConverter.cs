/*
 * Turns a map or area GUID into a small image for bindings. A GUID that resolves to a map is
 * replaced by the map's associated area before the image is looked up.
 */
namespace Lantedor.Platform.Maps.Converters
{
    using System;
    using System.Globalization;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Windows.Data.Converters;

    /// <summary>
    /// Converter which gets the area image of the given parameter.
    /// </summary>
    public sealed class MapIdOrAreaIdToImageConverter : WorkspaceConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Guid incomingGuid && incomingGuid != Guid.Empty)
            {
                var guid = incomingGuid;
                // Any GUID that is not a map, such as an area GUID, gives null here and is used
                // unchanged. A null Proxy or EntityManager also gives null.
                var map = Proxy?.EntityManager?.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap>(guid);

                if (map != null)
                {
                    guid = map.AssociatedArea;
                }
                
                // A map with no associated area leaves guid empty, so the generic maps area image
                // is returned instead of an entity image.
                return guid == Guid.Empty
                    ? ImageProvider.GetImageSource(Images.SmallImage.MapsArea)
                    : EntityImage.GetSmallImage(Proxy, guid, true);
            }

            // Non-Guid values and Guid.Empty give null.
            return null;
        }
    }
}
