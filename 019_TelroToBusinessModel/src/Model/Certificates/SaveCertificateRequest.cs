using Lantedor.Core.Common.Utilities;
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// Sets the certificate of the machine store that the GUS uses.
    /// </summary>
    public class SaveCertificateRequest : IRequest<VoidType>
    {
        public string Thumbprint { get; set; }
    }
}
