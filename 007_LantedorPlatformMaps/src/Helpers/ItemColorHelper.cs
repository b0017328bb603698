using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Interfaces.Maps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Helper class to create a custom brush for many kind of items based on their states.
    /// </summary>
    internal static class ItemColorHelper
    {
        #region Methods

        /// <summary>
        /// Get the state color for an access point based on its report state and the give color.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The access point to get the color for.</param>
        /// <param name="stateColors">The state color dictionary to get the right color to apply.</param>
        /// <param name="backgroundColor">The default background color if no state colors.</param>
        /// <returns>The related access point state color.</returns>
        public static Brush GetAccessPointStateColor(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors, Color backgroundColor)
        {
            // Unlike the visibility lookup, this dereferences proxy without a null check, so the
            // caller must pass a non-null proxy.
            IBOAccessPoint bo = proxy.EntityManager.GetEntity<IBOAccessPoint>(entityId);

            if (bo != null && stateColors != null)
            {
                // Get access point state color.
                var stateColor = stateColors.FirstOrDefault(s => s.State == (int)bo.DeviceState);

                // Get existing access point state color.
                if (stateColor != null)
                {
                    // The first entry whose State equals the numeric device state wins. Later
                    // duplicates for the same state are ignored.
                    return new SolidColorBrush(stateColor.Color);
                }
            }

            // The background color is used when the entity is missing, no colors are given, or no
            // entry matches the state.
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Get the state visibility for an access point based on its report state and the give visibility.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The access point to get the visibility for.</param>
        /// <param name="stateColors">The state color dictionary to get the right visibility to apply.</param>
        /// <returns>The related access point state visibility.</returns>
        public static bool GetAccessPointStateVisibility(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors)
        {
            IBOAccessPoint bo = proxy?.EntityManager.GetEntity<IBOAccessPoint>(entityId);

            if (bo != null && stateColors != null)
            {
                // Get access point state color.
                var stateColor = stateColors.FirstOrDefault(s => s.State == (int)bo.DeviceState);

                // Get existing access point state color.
                if (stateColor != null)
                {
                    return stateColor.Visible;
                }
            }

            // An item is visible by default whenever no matching entry says otherwise.
            return true;
        }

        /// <summary>
        /// Get the state color for a device based on its input or output state and the give color.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The device to get the color for.</param>
        /// <param name="stateColors">The state color dictionary to get the right color to apply.</param>
        /// <param name="backgroundColor">The default background color if no state colors.</param>
        /// <returns>The related device state color.</returns>
        public static Brush GetDeviceStateColor(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors, Color backgroundColor)
        {
            IBODevice device = proxy.EntityManager.GetEntity<IBODevice>(entityId);

            if (device != null && stateColors != null)
            {
                // Get device state color.
                IMapObjectStateColor stateColor = null;

                // Input.
                if (device.IsInput)
                {
                    // Offline.
                    if (device.Running == false)
                    {
                        // An offline input is colored with the entry configured for
                        // InputState.Unknown, whatever its last reported state was.
                        stateColor = stateColors.FirstOrDefault(s => s.State == (int)InputState.Unknown);
                    }

                    // Online.
                    else
                    {
                        stateColor = stateColors.FirstOrDefault(s => s.State == (int)device.InputState);
                    }
                }

                // Output.
                else if (device.IsOutput)
                {
                    // Offline.
                    if (device.Running == false)
                    {
                        // An offline output is colored with the entry configured for
                        // OutputState.Unchanged.
                        stateColor = stateColors.FirstOrDefault(s => s.State == (int)OutputState.Unchanged);
                    }

                    // Online.
                    else
                    {
                        stateColor = stateColors.FirstOrDefault(s => s.State == (int)device.OutputState);
                    }
                }

                // Get existing device state color.
                if (stateColor != null)
                {
                    return new SolidColorBrush(stateColor.Color);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Get the state visibility for a device based on its input or output state and the give visibility.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The device to get the visibility for.</param>
        /// <param name="stateColors">The state color dictionary to get the right visibility to apply.</param>
        /// <returns>The related device state visibility.</returns>
        public static bool GetDeviceStateVisibility(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors)
        {
            IBODevice device = proxy.EntityManager.GetEntity<IBODevice>(entityId);

            if (device != null && stateColors != null)
            {
                // Get device state visibility.
                IMapObjectStateColor stateVisibility = null;

                // Input.
                if (device.IsInput)
                {
                    // Unlike the color lookup, Running is not consulted here. Visibility always
                    // follows the reported input or output state.
                    stateVisibility = stateColors.FirstOrDefault(s => s.State == (int)device.InputState);
                }

                // Output.
                else if (device.IsOutput)
                {
                    stateVisibility = stateColors.FirstOrDefault(s => s.State == (int)device.OutputState);
                }

                // Get existing device state visibility.
                if (stateVisibility != null)
                {
                    return stateVisibility.Visible;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the shape color to be applied.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The entity to get the color for.</param>
        /// <param name="stateColors">The state color dictionary to get the right color to apply.</param>
        /// <param name="backgroundColor">The default background color if no state colors.</param>
        /// <returns>The related shape color.</returns>
        public static Brush GetShapeColor(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors, Color backgroundColor)
        {
            IBOEntity shape = proxy?.EntityManager.GetEntity<IBOEntity>(entityId);

            if (shape != null)
            {
                switch (shape.Type)
                {
                    // Access Point.
                    case EntityType.AccessPoint:
                        return GetAccessPointStateColor(proxy, entityId, stateColors, backgroundColor);

                    // Intrusion Detection Area.
                    case EntityType.IntrusionDetectionArea:
                        return IntrusionAreaMapStatesHelper.GetIntrusionAreaStateColor(proxy, entityId, stateColors, backgroundColor);

                    // Zone.
                    case EntityType.Zone:
                        return GetZoneStateColor(proxy, entityId, stateColors, backgroundColor);

                    // Input or Output.
                    case EntityType.Device:
                        return GetDeviceStateColor(proxy, entityId, stateColors, backgroundColor);

                    default:
                        return new SolidColorBrush(backgroundColor);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Gets the shape visibility to be applied.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The entity to get the visibility for.</param>
        /// <param name="stateColors">The state color dictionary to get the right visibility to apply.</param>
        /// <returns>The related shape visibility.</returns>
        public static bool GetVisibility(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors)
        {
            IBOEntity shape = proxy?.EntityManager.GetEntity<IBOEntity>(entityId);

            if (shape != null)
            {
                switch (shape.Type)
                {
                    // Access Point.
                    case EntityType.AccessPoint:
                        // Access points are always visible on shapes, whatever their state entries
                        // say.
                        return true;

                    // Intrusion Detection Area.
                    case EntityType.IntrusionDetectionArea:
                        return IntrusionAreaMapStatesHelper.GetIntrusionAreaStateVisibility(proxy, entityId, stateColors);

                    // Zone.
                    case EntityType.Zone:
                        return GetZoneStateVisibility(proxy, entityId, stateColors);

                    // Input or Output.
                    case EntityType.Device:
                        return GetDeviceStateVisibility(proxy, entityId, stateColors);

                    default:
                        return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Get the state color for a zone based on its state and the give color.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The zone to get the color for.</param>
        /// <param name="stateColors">The state color dictionary to get the right color to apply.</param>
        /// <param name="backgroundColor">The default background color if no state colors.</param>
        /// <returns>The related zone state color.</returns>
        public static Brush GetZoneStateColor(IDatastoreProxy proxy, Guid entityId, IEnumerable<IMapObjectStateColor> stateColors, Color backgroundColor)
        {
            IBOZone bo = proxy.EntityManager.GetEntity<IBOEntity>(entityId) as IBOZone;

            if (bo != null && stateColors != null)
            {
                // A stopped zone always shows the background color, before any state lookup is
                // done.
                if (bo.RunningState == RunningState.Stopped)
                {
                    return new SolidColorBrush(backgroundColor);
                }

                // Arming and zone states share one numbering, and the State values in stateColors
                // must follow it. Each arming state keeps its own enum value. Each zone state
                // whose name is not already present gets the current maximum plus one, in enum
                // value order. For example, if the arming states use 0 to 2, the first new zone
                // state becomes 3 and the next one becomes 4.
                List<ZoneArmingState> zoneArmingStates = ((IEnumerable<ZoneArmingState>)Enum.GetValues(typeof(ZoneArmingState))).ToList();
                List<ZoneState> zoneStates = ((IEnumerable<ZoneState>)Enum.GetValues(typeof(ZoneState))).ToList();
                List<Tuple<int, object>> stateTuples = zoneArmingStates.Select(state => new Tuple<int, object>((int)state, state)).ToList();

                foreach (ZoneState state in zoneStates)
                {
                    // Names are compared with ToString. A zone state that has the same name as an
                    // arming state is not added again, and it maps to the arming state's number.
                    if (stateTuples.All(s => s.Item2.ToString().Equals(state.ToString()) == false))
                    {
                        int next = stateTuples.Max(s => s.Item1);
                        stateTuples.Add(new Tuple<int, object>(next + 1, state));
                    }
                }

                ZoneState zoneState = bo.ZoneState;
                ZoneArmingState zoneArmingState = bo.ArmingState;
                Tuple<int, object> stateTuple = null;

                // A disarmed zone always shows the background color. An arming state that is not
                // listed leaves stateTuple null, which also leads to the background color.
                switch (zoneArmingState)
                {
                    case ZoneArmingState.Disarmed:
                        return new SolidColorBrush(backgroundColor);

                    case ZoneArmingState.AlarmOn:
                    {
                        // During an alarm, the alarm color is used, except for a cash trap zone,
                        // which uses the cash trap zone state entry instead.
                        stateTuple = zoneState != ZoneState.CashTrap ? stateTuples.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString())) : stateTuples.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                    }

                    case ZoneArmingState.Armed:
                    {
                        // An armed zone that is disconnected shows the background color. The
                        // visibility method below still looks this state up.
                        if (zoneState == ZoneState.Disconnected)
                        {
                            return new SolidColorBrush(backgroundColor);
                        }

                        stateTuple = stateTuples.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                    }
                }

                if (stateTuple == null)
                {
                    return new SolidColorBrush(backgroundColor);
                }

                // The combined number found above is matched against the configured State values.
                var stateColor = stateColors.FirstOrDefault(s => s.State == stateTuple.Item1);

                if (stateColor != null)
                {
                    return new SolidColorBrush(stateColor.Color);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Get the state visibility for a zone based on its state and the give visibility.
        /// </summary>
        /// <param name="proxy">The datastore manager.</param>
        /// <param name="entityId">The zone to get the visibility for.</param>
        /// <param name="stateColors">The state color dictionary to get the right visibility to apply.</param>
        /// <returns>The related zone state visibility.</returns>
        public static bool GetZoneStateVisibility(IDatastoreProxy proxy, Guid entityId, IList<IMapObjectStateColor> stateColors)
        {
            IBOZone bo = proxy.EntityManager.GetEntity<IBOEntity>(entityId) as IBOZone;

            if (bo != null && stateColors != null)
            {
                // The numbering must be built exactly as in GetZoneStateColor, or color and
                // visibility will read different entries.
                List<ZoneArmingState> zoneArmingStates = ((IEnumerable<ZoneArmingState>)Enum.GetValues(typeof(ZoneArmingState))).ToList();
                List<ZoneState> zoneStates = ((IEnumerable<ZoneState>)Enum.GetValues(typeof(ZoneState))).ToList();
                List<Tuple<int, object>> stateTuples = zoneArmingStates.Select(state => new Tuple<int, object>((int)state, state)).ToList();

                foreach (ZoneState state in zoneStates)
                {
                    if (stateTuples.All(s => s.Item2.ToString().Equals(state.ToString()) == false))
                    {
                        int next = stateTuples.Max(s => s.Item1);
                        stateTuples.Add(new Tuple<int, object>(next + 1, state));
                    }
                }

                ZoneState zoneState = bo.ZoneState;
                ZoneArmingState zoneArmingState = bo.ArmingState;
                Tuple<int, object> stateTuple = null;

                switch (zoneArmingState)
                {
                    case ZoneArmingState.Disarmed:
                    {
                        // Unlike the color lookup, a disarmed zone looks up its own entry here, so
                        // it can be hidden.
                        stateTuple = stateTuples.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString()));
                        break;
                    }

                    case ZoneArmingState.AlarmOn:
                    {
                        stateTuple = zoneState != ZoneState.CashTrap ? stateTuples.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString())) : stateTuples.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                    }

                    case ZoneArmingState.Armed:
                    {
                        stateTuple = stateTuples.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                    }
                }

                if (stateTuple == null)
                {
                    // An arming state that has no entry leaves the zone visible.
                    return true;
                }

                var stateColor = stateColors.FirstOrDefault(s => s.State == stateTuple.Item1);

                if (stateColor != null)
                {
                    return stateColor.Visible;
                }
            }

            return true;
        }

        #endregion
    }
}
