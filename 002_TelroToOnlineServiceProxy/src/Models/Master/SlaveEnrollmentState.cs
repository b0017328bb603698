/*
 * Enrollment outcome returned by IMasterProxy.Enroll; None is the zero default.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master
{
    public enum SlaveEnrollmentState
    {
        None = 0,

        Pending = 1,

        Approved = 2,

        Rejected = 3,
    }
}
