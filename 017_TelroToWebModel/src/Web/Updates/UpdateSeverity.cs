/*
 * Update severities numbered 0 to 3 in declaration order, with None as 0.
 */
namespace TelroTo.Web.Model.Web.Updates
{
    public enum UpdateSeverity
    {
        None,
        Optional,
        Recommended,
        Critical
    }
}
