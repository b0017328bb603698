/*
 * Sends a slave's enrollment, certificate, state, products, updates, alerts and update results to
 * a master service as JSON posts. Every call except Enroll first runs Authenticate, which adds a
 * GusId header when one is configured, and most paths also embed that id. The HttpClient is built
 * on a plain HttpClientHandler with no proxy and an optional client certificate. Server
 * certificates are checked by the injected validators.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Handlers;
using TelroTo.OnlineServiceProxy.Models.Master;
using TelroTo.OnlineServiceProxy.Models.Master.Alerts;
using TelroTo.OnlineServiceProxy.Models.Master.Products;
using TelroTo.OnlineServiceProxy.Models.Master.States;
using TelroTo.OnlineServiceProxy.Models.Master.Updates;
using TelroTo.OnlineServiceProxy.Models.Master.UpdateResults;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal class MasterProxy : ProxyBase, IMasterProxy
    {
        private readonly MasterProxyOptions _masterProxyOptions;
        /// <summary>
        /// Assigned only in CreateHttpClient, and kept as a field so the constructor can attach the
        /// client certificate afterward.
        /// </summary>
        private HttpClientHandler _requestHandler;

        public MasterProxy(
            ILogHelperFactory logHelperFactory,
            MasterProxyOptions masterProxyOptions,
            IEnumerable<ICertificateValidator> certificateValidators) : base(logHelperFactory, masterProxyOptions, certificateValidators)
        {
            if (masterProxyOptions == null)
            {
                throw new ArgumentNullException(nameof(masterProxyOptions));
            }

            _masterProxyOptions = masterProxyOptions;

            // This block relies on CreateHttpClient having already run from the base constructor;
            // otherwise _requestHandler would still be null here.
            if (_masterProxyOptions.ClientCertificate != null)
            {
                // Manual makes the handler present the certificates placed in its
                // ClientCertificates collection.
                _requestHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                _requestHandler.ClientCertificates.Add(_masterProxyOptions.ClientCertificate);
            }
        }

        public SlaveEnrollmentState Enroll(SlaveEnrollmentRequest slaveEnrollmentRequest)
        {
            // Enroll skips Authenticate, so this method adds no GusId header itself.
            return PostJson<SlaveEnrollmentRequest, SlaveEnrollmentState>("api/v1/Slaves/Enroll", slaveEnrollmentRequest);
        }

        public void UpdateSlaveCertificate(SlaveCertificate slaveCertificate)
        {
            Authenticate();

            // A null GusId makes Replace drop the placeholder, giving
            // "api/v1/Slaves//Certificate".
            var path = "api/v1/Slaves/{id}/Certificate".Replace("{id}", _masterProxyOptions.GusId);
            PostJson(path, slaveCertificate);
        }

        public void SendGusState(GusState gusState)
        {
            Authenticate();
            // Unlike the other sends, this path carries no slave id.
            PostJson("api/v1/Slave/State", gusState);
        }

        public void SendProducts(IEnumerable<Product> products)
        {
            Authenticate();

            var path = "api/v2/Slaves/{id}/Products".Replace("{id}", _masterProxyOptions.GusId);
            PostJson(path, products);
        }

        public void SendUpdates(IEnumerable<Update> updates)
        {
            Authenticate();

            var path = "api/v2/Slaves/{id}/Updates".Replace("{id}", _masterProxyOptions.GusId);
            PostJson(path, updates);
        }

        public void SendAlerts(IEnumerable<Alert> alerts)
        {
            Authenticate();

            var path = "api/v2/Slaves/{id}/Alerts".Replace("{id}", _masterProxyOptions.GusId);
            PostJson(path, alerts);
        }

        public void SendUpdateResults(Guid callbackId, IEnumerable<Models.Master.UpdateResults.UpdateResult> updateResults)
        {
            Authenticate();

            var path = "api/v2/Slaves/{id}/UpdateResults".Replace("{id}", _masterProxyOptions.GusId);

            // The callback id travels as a CallbackId header, not in the path or the body.
            SetHeader("CallbackId", callbackId.ToString());

            PostJson(path, updateResults);
        }

        /// <summary>
        /// The handler sets UseProxy to false, so requests ignore the system proxy and the WebProxy
        /// in the options.
        /// </summary>
        protected override HttpClient CreateHttpClient()
        {
            // A plain HttpClientHandler: under Mono a WebRequestHandler sends no client certificate.
            _requestHandler = new HttpClientHandler { UseProxy = false };
            _requestHandler.ServerCertificateCustomValidationCallback = (sender, certificate, chain, errors) =>
            {
                // Validators run in order, and the first one that returns false rejects the
                // certificate. With no validators registered, every server certificate is
                // accepted.
                if (!CertificateValidators.IsNullOrEmpty())
                {
                    foreach (var certificateValidator in CertificateValidators)
                    {
                        if (!certificateValidator.Validate(sender, certificate, chain, errors))
                        {
                            return false;
                        }
                    }
                }

                return true;
            };

            // RequestHandler is the outermost delegating handler, followed by
            // CertificateMismatchHandler, and _requestHandler finally sends the request.
            return HttpClientFactory.Create(_requestHandler, new RequestHandler(), new CertificateMismatchHandler(Logger));
        }

        private void Authenticate()
        {
            if (!string.IsNullOrWhiteSpace(_masterProxyOptions.GusId))
            {
                SetHeader("GusId", _masterProxyOptions.GusId);
            }
        }
    }
}
