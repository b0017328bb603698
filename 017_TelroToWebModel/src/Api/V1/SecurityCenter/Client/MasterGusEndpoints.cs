/*
 * A master's endpoint addresses, with a SHA-256 thumbprint string and the raw bytes of a server
 * certificate.
 */
using System.Collections.Generic;

namespace TelroTo.Web.Model.Api.V1.SecurityCenter.Client
{
    public class MasterGusEndpoints
    {
        public IEnumerable<string> Endpoints { get; set; }

        public string ThumbprintSha256 { get; set; }
        public byte[] ServerCertificate { get; set; }
    }
}
