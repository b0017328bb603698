// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LogonProgressEventArgs; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LogonProgressEventArgs
    {
        public int YourCurrentPositionInQueue { get; set; }

        public int CurrentTotalRequestsCount { get; set; }
    }
}
