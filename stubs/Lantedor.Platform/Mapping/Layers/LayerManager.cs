// Stand-in for the host's Lantedor.Mapping.Layers.LayerManager; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The layers of a map and the views they hold.
    /// </summary>
    public class LayerManager
    {
        private readonly List<IMapLayer> m_layers = new List<IMapLayer>();

        public event EventHandler<IMapLayer> LayerIsDisplayedChanged;

        public IEnumerable<IMapLayer> Layers => m_layers;

        public IList<IMapObjectView> Views { get; } = new List<IMapObjectView>();

        public void AddLayer(IMapLayer layer)
        {
            m_layers.Add(layer);
        }

        public bool ContainsLayer(Guid layerId)
        {
            return GetLayer(layerId) != null;
        }

        public IMapLayer GetLayer(Guid layerId)
        {
            return m_layers.FirstOrDefault(l => l.Id == layerId);
        }

        public void RemoveLayer(Guid layerId)
        {
            m_layers.RemoveAll(l => l.Id == layerId);
        }

        public bool IsLayerEmpty(Guid layerId)
        {
            return !Views.Any(v => v.LayerId == layerId);
        }

        public void SetLayerIndex(Guid layerId, int index)
        {
        }

        public void ShowLayer(Guid layerId)
        {
            var layer = GetLayer(layerId);
            if (layer != null)
            {
                layer.Visibility = Visibility.Visible;
                LayerIsDisplayedChanged?.Invoke(this, layer);
            }
        }
    }
}
