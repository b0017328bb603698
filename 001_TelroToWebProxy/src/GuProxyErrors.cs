namespace TelroTo.Web.Proxy
{
    /// <summary>
    /// Error codes of the machine enrollment requests (approve, reject) on the main update service.
    /// They share the numbering of TelroTo.Common.Messages.Errors (100-102), so they follow it.
    /// </summary>
    public enum GuProxyErrors
    {
        EnrollmentInvalidCertificate = 103,
        CouldNotEnrollAlreadyEnrolled = 104,
        ApproveRejectMachineMachineRejected = 105,
        ApproveRejectMachineMachineAlreadyRejected = 106
    }
}
