// Stand-in for the SDK's typed id of a custom event (the host SDK is not shipped).
namespace Lantedor.Sdk.Entities.CustomEvents
{
    public struct CustomEventId
    {
        public CustomEventId(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}
