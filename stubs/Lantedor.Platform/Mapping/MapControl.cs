// Stand-in for the host's Lantedor.Mapping.MapControl; the host is not shipped.
using System;
using System.Windows.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Mapping
{
    /// <summary>
    /// The mapping engine's map control.
    /// </summary>
    public class MapControl : Control
    {
        public LatLngRectangle ViewArea { get; set; }

        public event EventHandler MapLoaded;

        public event EventHandler<RegionEventArgs> RegionAdded;

        public event EventHandler<RegionEventArgs> RegionModified;

        public event EventHandler<RegionEventArgs> RegionRemoved;

        public event EventHandler RegionSelectionsCleared;

        public event EventHandler<ElementSelectedEventArgs> RegionSelectionChanged;

        /// <summary>Whether the regions of the map can be edited.</summary>
        public bool IsInEditMode { get; set; }

        /// <summary>The active tool (one of MapToolIds).</summary>
        public string MapToolId { get; set; }

        /// <summary>The panel drawn over the map (holds the surface editor).</summary>
        public Panel Overlay { get; } = new Canvas();


        public void AddRegion(Guid id, IPolygon region)
        {
        }

        public void ClearSelectedRegions()
        {
        }

        public void RemoveIncompleteRegion()
        {
        }
    }
}
