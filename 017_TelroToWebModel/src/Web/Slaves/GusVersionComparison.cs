/*
 * The master's version compared with another: equal, greater or lesser; equal is the zero value.
 */
namespace TelroTo.Web.Model.Web.Slaves
{
    public enum GusVersionComparison
    {
        MasterVersionEqual,
        MasterVersionGreater,
        MasterVersionLesser
    }
}
