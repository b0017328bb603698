/*
 * Update severity levels from None, which is zero, up to Critical.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.Updates
{
    public enum UpdateSeverity
    {
        None,
        Optional,
        Recommended,
        Critical
    }
}
