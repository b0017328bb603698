namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// A custom field a driver asks the platform to provide.
    /// </summary>
    public class CustomFieldDefinition
    {
    }

    /// <summary>
    /// State of the inputs and outputs asked for through IQueryDevicesState.
    /// </summary>
    public class DevicesState
    {
    }

    /// <summary>
    /// Parameters of a connection to a unit.
    /// </summary>
    public class ExtensionConnectionParameters
    {
    }

    /// <summary>
    /// Outcome of ConnectAsync.
    /// </summary>
    public class ExtensionConnectionResult
    {
    }

    /// <summary>
    /// One event an extension emits into its out-port.
    /// </summary>
    public class ExtensionEvent
    {
    }

    /// <summary>
    /// Hardware inventory of a unit.
    /// </summary>
    public class ExtensionHardwareInventory
    {
    }
}
