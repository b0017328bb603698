// Stand-in for the host's Lantedor.Synergis.Routables.Events.EventUpdateData; the host is not shipped.
namespace Lantedor.Synergis.Routables.Events
{
    public partial class EventUpdateData
    {
        public int ExtraData { get; set; }
    }
}
