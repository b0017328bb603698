// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Floors.MapFloorDataItem, which was not shipped with the part.
using System;
using System.ComponentModel;

namespace Lantedor.Platform.Maps.Controls.Floors
{
    /// <summary>
    /// A floor shown by the floor control: its map, abbreviation, order and alarm count.
    /// </summary>
    public class MapFloorDataItem : INotifyPropertyChanged
    {
        private int m_alarmCount;

        public MapFloorDataItem(Guid mapId, string abbreviation, int orderPosition, bool isInSeveralFloorsAreas)
        {
            MapId = mapId;
            Abbreviation = abbreviation;
            OrderPosition = orderPosition;
            IsInSeveralFloorsAreas = isInSeveralFloorsAreas;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid MapId { get; }

        public string Abbreviation { get; }

        public int OrderPosition { get; }

        public bool IsInSeveralFloorsAreas { get; }

        public int AlarmCount
        {
            get { return m_alarmCount; }
            set
            {
                m_alarmCount = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AlarmCount)));
            }
        }
    }
}
