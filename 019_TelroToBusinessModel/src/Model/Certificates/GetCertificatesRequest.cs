using System.Collections.Generic;
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Certificates
{
    /// <summary>
    /// Lists the certificates of the machine store that can serve as the GUS certificate.
    /// </summary>
    public class GetCertificatesRequest : IRequest<IEnumerable<Certificate>>
    {
    }
}
