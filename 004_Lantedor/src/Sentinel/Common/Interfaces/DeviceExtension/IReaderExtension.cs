using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Interface exposed by the access control unit extension to enable actions on the reader devices
    /// </summary>
    public interface IReaderExtension : IRealDeviceExtension<IReader>
    {
        void DenyAccess();
        void IgnoreAccessRequest();
        /// <summary>
        /// Prompts the reader for a PIN and waits no longer than the given timeout.
        /// </summary>
        void RequestPIN(TimeSpan timeout);
    }
}
