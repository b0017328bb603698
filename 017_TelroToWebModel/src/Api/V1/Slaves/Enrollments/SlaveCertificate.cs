/*
 * A slave's certificate, carried as a raw byte array.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.Enrollments
{
    public class SlaveCertificate
    {
        public byte[] Certificate { get; set; }
    }
}
