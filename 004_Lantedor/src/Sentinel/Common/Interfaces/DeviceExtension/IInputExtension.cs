using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Interface exposed by the access control unit extension to enable actions on the input devices
    /// </summary>
    public interface IInputExtension : IRealDeviceExtension<IInput>
    {
        bool AutomaticRequestToExit { get; }

        bool CanDetectDoorForcedOpen { get; }
        bool CanDetectDoorOpenTooLong { get; }

        /// <summary>
        /// Begin-style calls: completion is reported through the callback, which receives the
        /// extension itself. Times are unsigned.
        /// </summary>
        void BeginSetDoorHeldOpenTime(VoidDelegate<IInputExtension> pfCallback, UInt32 doorHeldTime);
        void BeginSetAutomaticRequestToExit(VoidDelegate<IInputExtension> pfCallback, bool isRexUnlocking);
        void BeginSetDoorRexOpenTime(VoidDelegate<IInputExtension> pfCallback, UInt32 rexOpenTime);
    }
}
