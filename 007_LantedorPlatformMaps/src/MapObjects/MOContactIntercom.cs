/*
 * Defines the map object for a contact intercom entity: it reports a fixed layer id and the
 * ContactIntercom entity type id, and CreateView wraps it in an Intercom view item. The MapObject
 * attribute ties the class to EntityType.Intercom and to the nested ContactIntercomSerializedData,
 * which adds no fields to EntitySerializedData and only sets the XML root name.
 */
using System;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Maps.Common;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Contact intercom map object.
    /// </summary>
    [FeatureAvailability("FDA1549D-44C8-4120-B04F-3198538D242C", "AF1728B9-589C-4A7A-A16D-8EAB2C84BF76")]
    [Lantedor.Platform.Maps.Common.MapObject("98994F7F-111E-47DC-8C92-FD5AB31F14BB", EntityType.Intercom, 2, typeof(ContactIntercomSerializedData))]
    public class MOContactIntercom : MOEntity
    {
        /// <summary>
        /// See MapObject.LayerId
        /// </summary>
        public override Guid LayerId => new Guid("{A2F2FB77-A7CA-4C7D-9734-1C7F68F50B32}");

        /// <summary>
        /// See Mapbject.Type
        /// </summary>
        public override Guid Type => EntityTypeId.ContactIntercom;

        /// <summary>
        /// See MapObject.CreateView
        /// </summary>
        public override Lantedor.Platform.Interfaces.Maps.IMapObjectView CreateView()
        {
            return new Lantedor.Platform.Maps.Items.Intercom(this);
        }

        [System.Xml.Serialization.XmlRoot("ContactIntercom")]
        public sealed class ContactIntercomSerializedData : EntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs a public parameterless constructor to build instances during
            /// deserialization.
            /// </summary>
            public ContactIntercomSerializedData()
            {
            }            
            /// <summary>
            /// All state handling is left to the EntitySerializedData constructor.
            /// </summary>
            public ContactIntercomSerializedData(MOContactIntercom contactIntercom)
                : base(contactIntercom)
            {
            }
        }
    }
}
