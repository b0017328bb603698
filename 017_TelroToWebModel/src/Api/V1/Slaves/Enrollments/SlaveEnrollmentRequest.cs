/*
 * An enrollment request holding an identity, a certificate, a local flag and an optional server
 * id, plus a text form that writes one key=value line per field.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using TelroTo.Common.Extensions;

namespace TelroTo.Web.Model.Api.V1.Slaves.Enrollments
{
    public class SlaveEnrollmentRequest
    {
        public string GusId { get; set; }
        public string Name { get; set; }
        public X509Certificate2 Certificate { get; set; }
        public bool IsLocal { get; set; }
        public Guid? ServerId { get; set; }

        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();

            stringBuilder.AppendLine("GusId=" + GusId);
            stringBuilder.AppendLine("Name=" + Name);
            // Writes the certificate's SHA-256 thumbprint, not the certificate itself; a null
            // certificate leaves nothing after the equals sign.
            stringBuilder.AppendLine("ThumbprintSha256=" + Certificate?.GetCertificateThumbprintSha256());
            stringBuilder.AppendLine($"{nameof(IsLocal)}={IsLocal}");
            // A missing ServerId is written as NULL, so it reads differently from an empty value.
            stringBuilder.AppendLine("ServerId=" + (ServerId?.ToString() ?? "NULL"));

            return stringBuilder.ToString();
        }
    }
}
