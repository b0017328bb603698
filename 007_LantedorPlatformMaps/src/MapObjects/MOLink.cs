using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Abstract map object class that has a link to other entities.
    /// </summary>
    public abstract class MOLink : MapObject
    {
        #region MapObject Overriden properties
        /// <summary>
        /// Gets a value that indicates if this map object is clusterable.
        /// </summary>
        public override bool IsClusterable
        {
            // Linked objects are never grouped into clusters on the map.
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Gets a list of links for this entity
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<Uri> Links { get; set; }

        #region Constructors

        /// <summary>
        /// Creates a new instance of MOLink
        /// </summary>
        protected MOLink()
        {
            // Starts empty so callers can add links without a null check; loading replaces the
            // whole collection.
            Links = new ObservableCollection<Uri>();
        }


        #endregion


        /// <summary>
        /// Extracts the entity guid out of a link.
        /// </summary>
        /// <param name="link">The link to extract the guid out of</param>
        /// <returns>The extracted entity's guid</returns>
        public static Guid ExtractEntityGuid(Uri link)
        {
            Guid guid;
            // Only links of the form "entityguid:<guid>" yield a value; any other scheme or an
            // unparsable path gives Guid.Empty. A null link throws.
            return link.Scheme == "entityguid" && Guid.TryParse(link.AbsolutePath, out guid) ? guid : Guid.Empty;
        }

        #region MapObject Overriden methods

        /// <summary>
        /// Gets the list of data to prefetch 
        /// </summary>
        /// <returns>An enumeration of PrefetchQueryData</returns>
        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            // Returns null, not an empty sequence, when there is no Link, so callers must handle
            // null.
            List<PrefetchQueryData> prefetchQueryDataList = null; ;
            if(Link != null)
                prefetchQueryDataList= new List<PrefetchQueryData> { new PrefetchQueryData(Link.Value, ValidFlags.StandardWithMapObject) };

            return prefetchQueryDataList;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Data to serialize a MOLink class
        /// </summary>
        public class LinkSerializedData : SerializedData
        {
            /// <summary>
            /// Gets or sets all the valid links of this map object
            /// </summary>
            [XmlArray("Links"), XmlArrayItem("Link")]
            public List<Guid> Links { get; set; }

            /// <summary>
            /// XmlSerializer requires an empty constructor
            /// </summary>
            protected LinkSerializedData()
            {
            }

            /// <summary>
            /// Creates a new instance of LinkSerializedData.
            /// </summary>
            protected LinkSerializedData(MOLink item)
                : base(item)
            {
                Links = new List<Guid>();
                foreach (Uri uriLink in item.Links)
                {
                    // A link that is not an entity link is saved as Guid.Empty rather than
                    // dropped, so the saved count matches Links.
                    Links.Add(ExtractEntityGuid(uriLink));
                }
            }
        }

        /// <summary>
        /// Fills the map object with data
        /// </summary>
        /// <param name="proxy">The datastore proxy</param>
        /// <param name="mapId">The map id of the item</param>
        /// <param name="data">The serialized data that represents the map object</param>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The base state is filled first, then the link list is rebuilt from the saved ids.
            base.FillWithSerializedData(proxy, mapId, data);

            var d = data as LinkSerializedData;
            if (d != null)
            {
                // Fetches all linked entities in one batch before the per-link lookups below.
                PrefetchHelper.PrefetchEntitiesStandard(proxy, d.Links, ValidFlags.StandardWithMapObjectAndOldConfigurationData);
                Links = new ObservableCollection<Uri>();

                foreach (var link in d.Links)
                {
                    // With no proxy every saved id is kept; with a proxy, ids the entity manager
                    // cannot resolve, including Guid.Empty, are dropped.
                    if (proxy == null || proxy.EntityManager.GetEntity<IBOEntity>(link) != null)
                    {
                        // Rebuilds the same "entityguid:" form that ExtractEntityGuid parses.
                        Links.Add(new Uri("entityguid:" + link));
                    }
                }
            }
        }

        #endregion
    }
}
