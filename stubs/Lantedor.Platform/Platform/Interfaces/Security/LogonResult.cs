// Stand-in for the host's Lantedor.Platform.Interfaces.Security.LogonResult; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Security
{
    public enum LogonResult
    {
        Success,
        Failed,
        LogOnCanceled,
        UserInactivated,
        UntrustedCertificate,
        InvalidSupervisorCredentials,
        SupervisorPasswordExpired,
        NoCurrentSupervisorPassword,
        InvalidLicense,
        PrivilegeNecessaryToLogOnNotGranted,
        TooManyRequests,
        Busy,
        BadIPAddress
    }
}
