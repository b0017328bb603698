/*
 * Certificate result errors, with Unknown as the zero value.
 */
namespace TelroTo.Web.Model.Web.Recruitments
{
    public enum CertificateResultErrorTypes
    {
        Unknown,
        SlaveNotResponding,
        NoCertificateFound
    }
}
