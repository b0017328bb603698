namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// Why the certificate of a machine could not be read.
    /// </summary>
    public enum CertificateResultErrorTypes
    {
        Unknown,
        SlaveNotResponding,
        NoCertificateFound
    }
}
