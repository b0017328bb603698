using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// Removes the certificate binding of the HTTPS port.
    /// </summary>
    public class UnbindCertificateRequest : IRequest
    {
    }
}
