using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// Tells whether the GUS has its certificate.
    /// </summary>
    public class IsGusCertificateSetRequest : IRequest<bool>
    {
    }
}
