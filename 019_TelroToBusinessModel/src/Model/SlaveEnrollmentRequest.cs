using System;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Request of a slave to enroll on the master.
    /// </summary>
    public class SlaveEnrollmentRequest
    {
        public string GusId { get; set; }

        public string Name { get; set; }

        public Guid? ServerId { get; set; }

        public X509Certificate2 Certificate { get; set; }

        public bool IsLocal { get; set; }
    }
}
