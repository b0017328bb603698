namespace TelroTo.Web.Model.Web.Recruitments
{
    /// <summary>
    /// Outcomes of recruiting a machine; UnknownError is zero.
    /// </summary>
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
