// Stand-in for the SDK's Lantedor.Sdk.EventType, the kinds of event the system raises (the host SDK is not shipped).
namespace Lantedor.Sdk
{
    public enum EventType
    {
        None,
        CustomEvent
    }
}
