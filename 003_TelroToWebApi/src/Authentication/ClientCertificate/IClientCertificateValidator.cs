using System.Security.Cryptography.X509Certificates;

namespace TelroTo.WebApi.Authentication.ClientCertificate
{
    /// <summary>
    /// Checks a client certificate before it is used to authenticate.
    /// </summary>
    public interface IClientCertificateValidator
    {
        bool Validate(X509Certificate2 certificate);
    }
}
