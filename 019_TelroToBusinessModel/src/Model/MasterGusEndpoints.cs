using System.Collections.Generic;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Addresses and certificate of the master GUS, given to Security Center clients.
    /// </summary>
    public class MasterGusEndpoints
    {
        public IEnumerable<MasterGusEndpoint> Endpoints { get; set; }

        public string ThumbprintSha256 { get; set; }

        public byte[] ServerCertificate { get; set; }
    }
}
