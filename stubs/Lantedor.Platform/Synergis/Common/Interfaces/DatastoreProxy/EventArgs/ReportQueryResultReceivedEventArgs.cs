// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryResultReceivedEventArgs; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class ReportQueryResultReceivedEventArgs : System.EventArgs
    {
        public ReportQueryResultReceivedEventArgs(System.Data.DataSet result)
        {
            Result = result;
        }

        public System.Data.DataSet Result { get; }
    }
}
