using System.Collections.Generic;
using TelroTo.Business.Model;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// The slaves of the main update service as kept in its data folder, and the certificates of the
    /// machines it recruited that have not enrolled yet.
    /// </summary>
    public class StoredSlaves
    {
        public List<StoredSlave> Slaves { get; set; } = new List<StoredSlave>();

        /// <summary>
        /// SHA-256 thumbprints of the certificates of recruited machines; such a machine is enrolled
        /// as soon as it asks.
        /// </summary>
        public List<string> RecruitedThumbprints { get; set; } = new List<string>();
    }

    /// <summary>
    /// A slave with the certificate the main update service pinned for it.
    /// </summary>
    public class StoredSlave : Slave
    {
        /// <summary>
        /// The pinned certificate (DER, base64), null until the slave enrolls.
        /// </summary>
        public string Certificate { get; set; }

        public string CertificateThumbprintSha256 { get; set; }
    }
}
