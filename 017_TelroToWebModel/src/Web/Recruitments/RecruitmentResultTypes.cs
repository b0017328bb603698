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
        Success,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        ServerInternalError = UnknownError,
        NotFound = SlaveNotRespondingError,
        CertificateMismatch = CertificateError,
        AlreadyEnrolled = AlreadyEnrolledError,
        InvalidCredentials = BadRequestError,
        RequiresGusUpdate = GusUpdateRequired,
        InvalidDomainUserCredentials = DomainUserCredentialsInvalid,
        RecruitedToMachine = Success
    }
}
