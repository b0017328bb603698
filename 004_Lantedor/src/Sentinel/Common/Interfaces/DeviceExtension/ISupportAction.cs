/*
 * Reports completion of an action through an event carrying a bool.
 */
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportAction
    {
        event Action<bool> ActionCompleted;
    }
}
