/*
 * Trust status of a connection: None, Untrusted, Trusted or Broken.
 */
namespace TelroTo.Web.Model.Web.Slaves
{
    public enum ConnectionStatus
    {
        None,
        Untrusted,
        Trusted,
        Broken
    }
}
