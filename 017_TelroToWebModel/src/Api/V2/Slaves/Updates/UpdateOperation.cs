/*
 * Update steps Download, Extract and Install, with None as zero.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    public enum UpdateOperation
    {
        None,
        Download,
        Extract,
        Install
    }
}
