/*
 * Recruitment outcomes; UnknownError is the zero value, so an unset result reads as an error.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.Recruitments
{
    public enum RecruitmentResultTypes
    {
        UnknownError,
        SlaveNotRespondingError,
        CertificateError,
        AlreadyEnrolledError,
        BadRequestError,
        GusUpdateRequired,
        DomainUserCredentialsInvalid,
        Success
    }
}
