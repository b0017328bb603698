/*
 * Enrollment states: None, Pending, Approved or Rejected.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.Enrollments
{
    public enum SlaveEnrollmentState
    {
        None,

        Pending,

        Approved,

        Rejected
    }
}
