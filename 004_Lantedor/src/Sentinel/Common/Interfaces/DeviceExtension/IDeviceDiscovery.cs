/*
 * Binds discovery to a local address and optional role via Init, starts a search with
 * TriggerDiscovery, and reports found units through OnUnitFound.
 */
using System;
using System.Net;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDeviceDiscovery : IDisposable
    {
        int DiscoveryPort { get; set; }

        event VoidDelegate<IDeviceExtensionDescriptor> OnUnitFound;
        bool Init(IPAddress oBindedToIPAddress, Guid? roleRestriction);
        bool TriggerDiscovery();
    }
}
