using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Core.Common.Utilities;
using Lantedor.Net.Http;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Storage;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.RequestHandlers
{
    /// <summary>
    /// The GUS certificate: whether one may be generated, whether it is set, the certificates of
    /// the machine store that can replace it, and its binding to the HTTPS port.
    /// </summary>
    public class CertificateRequestHandler :
        IRequestHandler<GetEnableCertificateGenerationRequest, bool>,
        IRequestHandler<IsGusCertificateSetRequest, bool>,
        IRequestHandler<GetCertificatesRequest, IEnumerable<Certificate>>,
        IRequestHandler<SaveCertificateRequest, VoidType>,
        IRequestHandler<UnbindCertificateRequest>
    {
        private readonly SettingsStore _settings;

        public CertificateRequestHandler(SettingsStore settings)
        {
            _settings = settings;
        }

        public Task<bool> HandleAsync(GetEnableCertificateGenerationRequest request, CancellationToken cancellationToken)
        {
            return Task.FromResult(_settings.Options.EnableCertificateGeneration);
        }

        public Task<bool> HandleAsync(IsGusCertificateSetRequest request, CancellationToken cancellationToken)
        {
            var thumbprint = _settings.Read(settings => settings.GusCertificateThumbprint);
            return Task.FromResult(!string.IsNullOrWhiteSpace(thumbprint) && GusCertificateHelper.TryGetGusCertificate(thumbprint) != null);
        }

        /// <summary>
        /// The certificates of the machine's personal store that have their private key.
        /// </summary>
        public Task<IEnumerable<Certificate>> HandleAsync(GetCertificatesRequest request, CancellationToken cancellationToken)
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                IEnumerable<Certificate> certificates = store.Certificates.Cast<X509Certificate2>().Where(c => c.HasPrivateKey)
                    .Select(c => new Certificate { Name = c.GetNameInfo(X509NameType.SimpleName, false), Thumbprint = c.Thumbprint })
                    .ToList();
                return Task.FromResult(certificates);
            }
        }

        /// <summary>
        /// Makes the store's certificate of that thumbprint the GUS certificate and binds it to the
        /// HTTPS port, which takes it when the service starts again.
        /// </summary>
        public Task<VoidType> HandleAsync(SaveCertificateRequest request, CancellationToken cancellationToken)
        {
            if (request?.Thumbprint == null)
            {
                throw new ArgumentNullException(nameof(request.Thumbprint));
            }

            var certificate = GusCertificateHelper.TryGetGusCertificate(request.Thumbprint)
                ?? throw new ArgumentException($"No certificate {request.Thumbprint} in the machine store.", nameof(request.Thumbprint));
            SslHelper.BindCertificate("0.0.0.0", GlobalConstants.GetHttpsWebApiPort(), certificate.GetCertHash(), StoreName.My);
            _settings.Update(settings => settings.GusCertificateThumbprint = certificate.Thumbprint);
            return Task.FromResult(VoidType.Value);
        }

        /// <summary>
        /// Removes the files by which Mono's listener takes the certificate of the HTTPS port.
        /// </summary>
        public Task HandleAsync(UnbindCertificateRequest request, CancellationToken cancellationToken)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            foreach (var extension in Directory.Exists(folder) ? new[] { ".cer", ".pvk" } : new string[0])
            {
                File.Delete(Path.Combine(folder, GlobalConstants.GetHttpsWebApiPort() + extension));
            }

            return Task.CompletedTask;
        }
    }
}
