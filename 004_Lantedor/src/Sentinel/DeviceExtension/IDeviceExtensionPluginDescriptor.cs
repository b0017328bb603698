using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Unity;
using System;

namespace Lantedor.Sentinel.DeviceExtension
{
    public interface IDeviceExtensionPluginDescriptor
    {
        /// <summary>
        /// Types the host creates for discovery and for extension descriptors.
        /// </summary>
        Type TypeDiscovery { get; }
        Type ExtensionDescriptorType { get; }

        // 
        //  SV2 Support Compatibility
        //      SW225 and before does not support SV2, and on occasion it gets used for Discovery.
        //      Must find a single driver dll that works with all supported version.
        //      Implementers of this interface will instantiate the correct driver object based on the version of the driver
        //      we are currently running.
        //
        Type GetTypeExtension( IUnitConnectionInfo connectionInfo); 

        IHostlifetimeAware HostlifetimeNotifications { get; }
        IHostingChangeAware HostingChangeNotifications { get; }
        /// <summary>
        /// Byte code that identifies the extension type.
        /// </summary>
        byte ExtensionType { get; }
    }
    
    /// <summary>
    /// Called when hosting of a unit moves to or away from this process.
    /// </summary>
    public interface IHostingChangeAware
    {
        void OnOwnershipLost(IUnitConnectionInfo connectionInfo, IDeviceExtensionDescriptor descriptor);
        void OnOwnershipGained(IUnitConnectionInfo connectionInfo, IDeviceExtensionDescriptor descriptor);
    }

    public interface IHostlifetimeAware
    {
        /// <summary>
        /// Receives the Unity container when the host loads.
        /// </summary>
        void OnHostLoad(IUnityContainer container);
        void OnHostShutdown();
    }
}
