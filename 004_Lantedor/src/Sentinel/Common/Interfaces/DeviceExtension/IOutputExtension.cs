using System;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Interface exposed by the access control unit extension to enable actions on the output devices
    /// </summary>
    public interface IOutputExtension : IRealDeviceExtension<IOutput>
    {
        /// <summary>
        /// Returns true if promiscuous mode is supported for this device.
        /// </summary>
        bool PromiscuousMode
        {
            get;
        }

        /// <summary>
        /// Grants access on this output; the arguments describe the grant.
        /// </summary>
        void GrantAccess(GrantAccessArguments details);

        /// <summary>
        /// Denies access at one side of the given door, stamped with the event time.
        /// </summary>
        void DenyAccess(DateTime datetimeEvent, Guid doorGuid, AccessPointSide side);

        Task<bool> SetNormallyOpenAsync(bool fNormallyOpen);
        /// <summary>
        /// Sets the standard and extended grant times for the door. Both values are unsigned, so
        /// they cannot be negative.
        /// </summary>
        Task<bool> SetDoorGrantTimesAsync(uint standardTime, uint extendedTime);

        Task<bool> SetDoorRelockDelayAsync(uint doorRelockDelay);

        /// <summary>
        /// Send an offline override to the unit so that it can be used when operating in offline mode.
        /// </summary>
        /// <param name="unlockOverride">The offline unlock override to be applied.</param>
        /// <returns>True if successful.</returns>
        Task<bool> SetOfflineAutoUnlockScheduleAsync(
            Guid doorGuid,
            System.Collections.Generic.List<Guid> lstUnlockCoverages,
            System.Collections.Generic.List<Guid> lstExceptionCoverages,
            IDoorAutoUnlockOverride unlockOverride);

        /// <summary>
        /// Send a clear override message to the unit
        /// </summary>
        /// <returns>True if successful.</returns>
        Task<bool> ClearOfflineAutoUnlockScheduleAsync(Guid doorGuid);

        /// <summary>
        /// Change the unit internal state to indicate that a schedule is forcing the door to be unlocked (instead of device behavior rules).
        /// </summary>
        /// <param name="unlockedBySchedule">True if the door is unlocked by a schedule, false for any other reason.</param>
        void SetUnlockedBySchedule(bool unlockedBySchedule);

        /// <summary>
        /// The reason records why the state changed, so a schedule-driven or buzzer change can be
        /// told apart from normal output behaviour.
        /// </summary>
        void SetOutputState(bool fActive, DateTime datetimeEvent, OutputStateChangeReason reason);

        /// <summary>
        /// Promiscuous mode is set per door; PromiscuousMode tells whether the device supports it
        /// at all.
        /// </summary>
        void SetPromiscuousMode(Guid doorGuid, bool isPromiscuous);
    }

    public enum OutputStateChangeReason
    {
        OutputBehavior,
        UnlockingSchedule,
        Buzzer,
    }

    /// <summary>
    /// Implemented by <see cref="IOutputExtension"/> to indicate that a driver supports automatic elevator free access.
    /// </summary>
    public interface IOutputExtensionElevatorFreeAccess
    {
        /// <summary>
        /// Nullable: null is a third state, distinct from both on and off.
        /// </summary>
        bool? ElevatorFreeAccessOnNormallyOpen { get; set; }
    }
}
