using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Helper class to support the colorization of intrusion area on map.
    /// </summary>
    public static class IntrusionAreaMapStatesHelper
    {
        /// <summary>
        /// Table doing conversion from <see cref="IntrusionAreaMapState"/> to <see cref="MapItemStateColor"/>.
        /// </summary>
        private static readonly IReadOnlyDictionary<IntrusionAreaMapState, MapItemStateColor> s_intrusionAreaStatesToMapItem;

        private static readonly IReadOnlyDictionary<IntrusionAreaMapState, IntrusionAreaStateSection> s_intrusionAreaStatesToSection;

        /// <summary>
        /// Offset between <see cref="IBOIntrusionArea.ArmingState"/> and the combination <see cref="IBOIntrusionArea.ArmingState"/>-<see cref="IBOIntrusionArea.AlarmState"/>.
        /// </summary>
        public const int IntrusionAreaAlarmStateIndexOffset = 100;

        private static readonly IReadOnlyDictionary<int, IntrusionAreaMapState> s_mapStates;

        static IntrusionAreaMapStatesHelper()
        {
            // Fill out the IntrusionAreaStateToMapItem table from the attributes declared on the enumerators.
            var intrusionAreaStatesToMapItem = new Dictionary<IntrusionAreaMapState, MapItemStateColor>();
            var intrusionAreaStatesToSection = new Dictionary<IntrusionAreaMapState, IntrusionAreaStateSection>();

            var values = Enum<IntrusionAreaMapState>.GetValues();
            foreach (IntrusionAreaMapState value in values)
            {
                var colorAttribute = value.GetAttributeOfType<ColorAttribute>();
                var color = Color.FromArgb(colorAttribute.A, colorAttribute.R, colorAttribute.G, colorAttribute.B);
                var parent = value.GetParentEnumerationAttribute();
                var parentValue = (IntrusionAreaStateSection)Enum.ToObject(parent.Type, parent.Id);

                var enumInfo = value.GetEnumerationAttribute();

                intrusionAreaStatesToMapItem.Add(value, new MapItemStateColor { Color = color, State = (int)value, Visible = enumInfo.Visible });
                intrusionAreaStatesToSection.Add(value, parentValue);
            }

            s_intrusionAreaStatesToMapItem = intrusionAreaStatesToMapItem;
            s_intrusionAreaStatesToSection = intrusionAreaStatesToSection;
            s_mapStates = values.ToDictionary(k => (int)k, v => v);
        }

        /// <summary>
        /// Converts an <see cref="IBOIntrusionArea.ArmingState"/> combined with an <see cref="IBOIntrusionArea.AlarmState"/>
        /// to a <see cref="IntrusionAreaMapState"/>.
        /// </summary>
        /// <param name="boIntrusionArea">The <see cref="IBOIntrusionArea"/> entity.</param>
        /// <returns>The <see cref="IntrusionAreaMapState"/> that should be displayed on map.</returns>
        public static IntrusionAreaMapState GetMapStateFromIntrusionArea(IBOIntrusionArea boIntrusionArea)
        {
            var value = IntrusionAreaAlarmStateIndexOffset + (int)boIntrusionArea.AlarmState;
            if (s_mapStates.TryGetValue(value, out var state))
            {
                return state;
            }

            value = (int)boIntrusionArea.ArmingState;
            if (s_mapStates.TryGetValue(value, out state))
            {
                return state;
            }

            return IntrusionAreaMapState.Unknown;
        }

        /// <summary>
        /// Get the <see cref="MapItemStateColor"/> for a <paramref name="state"/>.
        /// </summary>
        /// <param name="state">The <see cref="IntrusionAreaMapState"/> to get the color of.</param>
        /// <returns>A new instance of <see cref="MapItemStateColor"/> for the given <paramref name="state"/>.</returns>
        public static MapItemStateColor GetMapItemStateColor(IntrusionAreaMapState state)
        {
            if (s_intrusionAreaStatesToMapItem.TryGetValue(state, out var mapItemStateColor))
            {
                return new MapItemStateColor { Color = mapItemStateColor.Color, State = mapItemStateColor.State, Visible = mapItemStateColor.Visible };
            }

            return null;
        }

        /// <summary>
        /// Method that decides the right color for a given intrusion area map item.
        /// It is used the same way ItemColorHelper.GetColorOfState is used. It is meant to be customized
        /// for more advanced use.
        /// </summary>
        /// <param name="proxy">Proxy.</param>
        /// <param name="entityId">Entity guid.</param>
        /// <param name="stateColors">A collection of stateColors.</param>
        /// <param name="backgroundColor">Background color, i.e. all colors fail to be correct.</param>
        /// <returns>A brush containing the correct color.</returns>
        public static Brush GetIntrusionAreaStateColor(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors, Color backgroundColor)
        {
            IBOIntrusionArea intrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);
            if (intrusionArea != null && stateColors != null)
            {
                if (intrusionArea.ArmingState == ArmingState.Unknown || intrusionArea.RunningState == RunningState.Unknown)
                {
                    return new SolidColorBrush(s_intrusionAreaStatesToMapItem[IntrusionAreaMapState.Unknown].Color);
                }

                IntrusionAreaMapState currentMapState = GetMapStateFromIntrusionArea(intrusionArea);
                IMapObjectStateColor c = stateColors.FirstOrDefault(s => s.State == (int)currentMapState);
                if (c != null)
                {
                    return new SolidColorBrush(c.Color);
                }

                if (s_intrusionAreaStatesToMapItem.TryGetValue(currentMapState, out var mapItemStateColor))
                {
                    return new SolidColorBrush(mapItemStateColor.Color);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        ///  Method that tells if an intrusion area map item should be visible or not.
        /// </summary>
        /// <param name="proxy">Proxy.</param>
        /// <param name="entityId">Entity guid.</param>
        /// <param name="stateColors">State color collection.</param>
        /// <returns>The visibility of the state color matching the alarm or arming state; otherwise true.</returns>
        public static bool GetIntrusionAreaStateVisibility(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors)
        {
            var intrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);
            if (intrusionArea != null && stateColors is { Count: > 0 })
            {
                var alarmState = stateColors.FirstOrDefault(s => (s.State - IntrusionAreaAlarmStateIndexOffset) == (int)intrusionArea.AlarmState);
                if (alarmState != null)
                {
                    return alarmState.Visible;
                }

                var armState = stateColors.FirstOrDefault(s => s.State == (int)intrusionArea.ArmingState);
                if (armState != null)
                {
                    return armState.Visible;
                }
            }

            return true;
        }

        /// <summary>
        /// Get the <see cref="IntrusionAreaStateSection"/> of a <see cref="IntrusionAreaMapState"/>.
        /// </summary>
        /// <param name="state">The <see cref="IntrusionAreaMapState"/> to get the section of.</param>
        /// <returns>The section of the state; otherwise <see cref="IntrusionAreaStateSection.Unknown"/>.</returns>
        public static IntrusionAreaStateSection GetSection(IntrusionAreaMapState state)
        {
            if (s_intrusionAreaStatesToSection.TryGetValue(state, out var value))
            {
                return value;
            }

            return IntrusionAreaStateSection.Unknown;
        }
    }
}
