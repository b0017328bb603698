/*
 * Connection states: None, Disconnected or Connected.
 */
namespace TelroTo.Web.Model.Web.Slaves
{
    public enum ConnectionState
    {
        None,
        Disconnected,
        Connected
    }
}
