namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Descriptor of a unit an extension drives; discovery raises it for each unit found.
    /// </summary>
    public interface IDeviceExtensionDescriptor
    {
    }

    /// <summary>
    /// How the host reaches a unit; passed to the extension on connection and on hosting changes.
    /// </summary>
    public interface IUnitConnectionInfo
    {
    }
}
