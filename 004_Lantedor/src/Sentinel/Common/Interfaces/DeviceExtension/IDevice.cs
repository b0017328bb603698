namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Descriptor of one device of a unit; IRealDeviceExtension ties an extension to it.
    /// </summary>
    public interface IDevice
    {
    }

    /// <summary>
    /// Descriptor of an input device.
    /// </summary>
    public interface IInput : IDevice
    {
    }

    /// <summary>
    /// Descriptor of an output device.
    /// </summary>
    public interface IOutput : IDevice
    {
    }

    /// <summary>
    /// Descriptor of a reader device.
    /// </summary>
    public interface IReader : IDevice
    {
    }
}
