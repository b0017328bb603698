namespace TelroTo.Business.Model
{
    /// <summary>
    /// Enrollment of a slave on the master.
    /// </summary>
    public enum SlaveEnrollmentState
    {
        None,
        Pending,
        Enrolled,
        Rejected
    }
}
