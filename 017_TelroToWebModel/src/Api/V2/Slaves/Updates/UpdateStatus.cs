/*
 * Update progress states None, Wait, Doing and Done, numbered 0 to 3.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    public enum UpdateStatus
    {
        None,
        Wait,
        Doing,
        Done
    }
}
