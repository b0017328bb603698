/*
 * Maps each request type, together with its response type where it has one, to the class that
 * handles it, on a Unity container. Several request types share one class: one class takes the
 * five certificate requests, another takes the four initialization requests. Requests without a
 * response use the one-argument IRequestHandler form, while SaveCertificateRequest names VoidType
 * as its response.
 */
using System.Collections.Generic;
using Lantedor.Core.Common.Utilities;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.RequestHandlers;
using Unity;

namespace TelroTo.Business.RequestHandlers
{
    /// <summary>
    /// Registers the handler of each request type where the Mediator resolves it.
    /// </summary>
    public static class RequestHandlerRegistrations
    {
        /// <summary>
        /// Extension method that returns the same container, so a caller can chain further
        /// registrations after it.
        /// </summary>
        public static IUnityContainer RegisterRequestHandlers(this IUnityContainer container)
        {
            // Unity's default lifetime is transient, so each resolve of one of these interfaces
            // builds a new handler.
            return container
                .RegisterType<IRequestHandler<GetEnableCertificateGenerationRequest, bool>, CertificateRequestHandler>()
                .RegisterType<IRequestHandler<IsGusCertificateSetRequest, bool>, CertificateRequestHandler>()
                .RegisterType<IRequestHandler<GetCertificatesRequest, IEnumerable<Certificate>>, CertificateRequestHandler>()
                .RegisterType<IRequestHandler<SaveCertificateRequest, VoidType>, CertificateRequestHandler>()
                .RegisterType<IRequestHandler<UnbindCertificateRequest>, CertificateRequestHandler>()
                .RegisterType<IRequestHandler<InitializeMasterPasswordRequest>, InitializationRequestHandler>()
                .RegisterType<IRequestHandler<InitializeStandalonePasswordRequest>, InitializationRequestHandler>()
                .RegisterType<IRequestHandler<InitializeMasterEnrollmentRequest>, InitializationRequestHandler>()
                .RegisterType<IRequestHandler<InitializeStandaloneEnrollmentRequest>, InitializationRequestHandler>()
                .RegisterType<IRequestHandler<GetSecurityCenterInstallationOptionsRequest, IEnumerable<SecurityCenterInstallationOptions>>, GetSecurityCenterInstallationOptionsRequestHandler>();
        }
    }
}
