// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.CurrentTabPageChangedEventArgs; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class CurrentTabPageChangedEventArgs : System.EventArgs
    {
        public object OldPage { get; set; }

        public object NewPage { get; set; }
    }
}
