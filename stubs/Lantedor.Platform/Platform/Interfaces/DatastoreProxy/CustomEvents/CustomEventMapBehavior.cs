// Stand-in for the host's map behavior of a custom event payload (Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents); the host is not shipped.
namespace Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents
{
    /// <summary>
    /// How a custom event behaves on a map.
    /// </summary>
    public class CustomEventMapBehavior
    {
        public string Action { get; set; }

        public string ActionData { get; set; }

        public bool IsClusterable { get; set; }

        public string Tooltip { get; set; }

        public string Image { get; set; }
    }
}
