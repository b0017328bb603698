/*
 * A slave certificate carried as raw bytes.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master
{
    public class SlaveCertificate
    {
        public byte[] Certificate { get; set; }
    }
}
