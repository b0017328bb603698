/*
 * A startable workflow that signals completion with a bool and a string.
 */
namespace Lantedor.Sentinel.DeviceExtension
{
    public interface IDeviceWorkflow
    {
        event VoidDelegate<bool, string> Completed;

        void Start();
    }
}
