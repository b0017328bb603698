/*
 * Proxy for a slave server that posts recruitment requests and probes the root route. It uses a
 * plain HttpClientHandler that can carry an optional client certificate and checks server
 * certificates with the injected validators.
 */
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Handlers;
using TelroTo.OnlineServiceProxy.Models.Slave.Recruitment;
using TelroTo.OnlineServiceProxy.Security;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;

namespace TelroTo.OnlineServiceProxy.Proxies
{
	internal class SlaveProxy : ProxyBase, ISlaveProxy
	{
		/// <summary>
		/// Assigned by the CreateHttpClient override during the base constructor, so it is already
		/// set when this constructor's body adds the certificate.
		/// </summary>
		private HttpClientHandler _webRequestHandler;

		public SlaveProxy(ILogHelperFactory logHelperFactory, SlaveProxyOptions slaveProxyOptions, IEnumerable<ICertificateValidator> certificateValidators) :
			base(logHelperFactory, slaveProxyOptions, certificateValidators)
		{
			if (slaveProxyOptions == null)
				throw new System.ArgumentNullException(nameof(slaveProxyOptions));

			if (slaveProxyOptions.ClientCertificate != null)
			{
				_webRequestHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
				_webRequestHandler.ClientCertificates.Add(slaveProxyOptions.ClientCertificate);
			}
		}

		/// <summary>
		/// The object result is discarded; a failure status still throws from PostJson.
		/// </summary>
		public void Recruit(RecruitmentRequest recruitmentRequest) => PostJson<RecruitmentRequest, object>("api/v1/Slaves/RecruitmentRequest", recruitmentRequest);

		public HttpResponseMessage GetRootRoute() => Get("/");

		protected override HttpClient CreateHttpClient()
		{
			// A plain HttpClientHandler: under Mono a WebRequestHandler sends no client certificate.
			_webRequestHandler = new HttpClientHandler()
			{
				UseProxy = false,
				ServerCertificateCustomValidationCallback = (sender, certificate, chain, errors) =>
				{
					// With no validators, only error-free chains pass; otherwise each validator
					// must accept, and the first rejection returns false.
					if (CertificateValidators.IsNullOrEmpty())
						return errors == SslPolicyErrors.None;

					foreach (var certificateValidator in CertificateValidators)
						if (!certificateValidator.Validate(sender, certificate, chain, errors))
							return false;

					return true;
				}
			};

			// Logger can be used here because the base constructor sets it before it calls
			// CreateHttpClient.
			return HttpClientFactory.Create(_webRequestHandler, new RequestHandler(), new CertificateMismatchHandler(Logger));
		}
	}
}
