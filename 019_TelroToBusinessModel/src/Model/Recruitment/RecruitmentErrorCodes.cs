/*
 * Gives each recruitment failure a fixed code from 1001 to 1011, so a value keeps its number
 * whatever order the members are listed in.
 */
namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// Why recruiting a machine failed.
    /// </summary>
    public enum RecruitmentErrorCodes
    {
        /// <summary>
        /// A default value of zero matches no member, not even this one.
        /// </summary>
        RecruitmentUnknownError = 1001,
        RecruitmentInvalidCredentials = 1002,
        RecruitmentCertificateMismatch = 1003,
        RecruitmentAlreadyEnrolled = 1004,
        RecruitmentConnectionError = 1005,
        RecruitmentMasterUpdateRequired = 1006,
        RecruitmentInvalidDomainCredentials = 1007,
        RecruitmentCertificateError = 1008,
        RecruitmentInvalidRequestError = 1009,
        RecruitmentTimeoutError = 1010,
        RecruitmentNotFoundError = 1011
    }
}
