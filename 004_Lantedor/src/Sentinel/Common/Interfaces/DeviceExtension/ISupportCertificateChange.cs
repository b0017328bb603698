/*
 * Certificate workflow for a unit: build a signing request from subject fields, alternate DNS
 * names and a validity period, read the current certificate, and apply a new one.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportCertificateChange
    {
        Task<string> GetCertificateSigningRequest(string CommonName, string Organization, string OrganizationUnit, string Locality, string State,
            string Country, IEnumerable<string> AlternateDnsNames, TimeSpan ValidityPeriod);

        Task<X509Certificate2> GetCertificate();

        Task ApplyCertificate(X509Certificate2 Certificate);
    }
}
