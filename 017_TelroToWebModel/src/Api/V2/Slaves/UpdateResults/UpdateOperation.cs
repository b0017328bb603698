/*
 * The operation an update result covers: None, Download or Install.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.UpdateResults
{
    public enum UpdateOperation
    {
        None,
        Download,
        Install
    }
}
