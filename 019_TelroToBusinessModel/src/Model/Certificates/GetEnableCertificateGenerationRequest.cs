using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// Tells whether the GUS may generate a self-signed certificate when it has none.
    /// </summary>
    public class GetEnableCertificateGenerationRequest : IRequest<bool>
    {
    }
}
