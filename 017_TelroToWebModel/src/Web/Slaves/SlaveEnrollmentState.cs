/*
 * Enrollment states for a slave, where None is 0 and so the default value.
 */
namespace TelroTo.Web.Model.Web.Slaves
{
    public enum SlaveEnrollmentState
    {
        None,
        Pending,
        Approved,
        Rejected
    }
}
