/*
 * Maps business-model objects into master-service models, sends them through a MasterProxy, and
 * maps enrollment results back. Options are mapped once in the constructor and shared by every
 * proxy, along with the log factory and certificate validators. Each public call maps its input
 * first, then creates a fresh proxy through CreateMasterProxy. It disposes that proxy with using
 * when the call returns or throws, so no proxy is kept between calls. Only Enroll and
 * UpdateSlaveCertificate reject a null argument up front.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Models.Master;
using TelroTo.OnlineServiceProxy.Proxies;
using TelroTo.OnlineServiceProxy.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using SlaveEnrollmentRequest = TelroTo.Business.Model.SlaveEnrollmentRequest;
using SlaveEnrollmentState = TelroTo.Business.Model.SlaveEnrollmentState;

namespace TelroTo.OnlineServiceProxy
{
    public class MasterService : IMasterService
    {
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;
        /// <summary>
        /// Handed unchanged to every MasterProxy this service creates.
        /// </summary>
        private readonly IEnumerable<ICertificateValidator> _certificateValidators;
        private readonly MasterProxyOptions _masterProxyOptions;

        public MasterService(
            ILogHelperFactory logHelperFactory, 
            IMappingHelper mappingHelper,
            MasterServiceOptions masterServiceOptions,
            IEnumerable<ICertificateValidator> certificateValidators)
        {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
            _certificateValidators = certificateValidators;
            // Mapped once here rather than per call; each CreateMasterProxy call passes this same
            // instance.
            _masterProxyOptions = _mappingHelper.Map<MasterServiceOptions, MasterProxyOptions>(masterServiceOptions);
        }

        public SlaveEnrollmentState Enroll(SlaveEnrollmentRequest slaveEnrollmentRequest)
        {
            if (slaveEnrollmentRequest == null)
                throw new ArgumentNullException("slaveEnrollmentRequest");

            // The request is mapped before a proxy is created, so a mapping failure throws without
            // creating one.
            var request = _mappingHelper.Map<SlaveEnrollmentRequest, Models.Master.SlaveEnrollmentRequest>(slaveEnrollmentRequest);
            using (IMasterProxy masterProxy = CreateMasterProxy())
            {
                var slaveEnrollmentState = masterProxy.Enroll(request);
                // The result is mapped back while still inside the using block, before the proxy
                // is disposed.
                return _mappingHelper.Map<Models.Master.SlaveEnrollmentState, SlaveEnrollmentState>(slaveEnrollmentState);
            }
        }

        public void UpdateSlaveCertificate(X509Certificate2 certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            // The certificate is converted to the master model's SlaveCertificate through the
            // mapper, and only that mapped form reaches the proxy.
            var slaveCertificate = _mappingHelper.Map<X509Certificate2, Models.Master.SlaveCertificate>(certificate);
            using (IMasterProxy masterProxy = CreateMasterProxy())
            {
                masterProxy.UpdateSlaveCertificate(slaveCertificate);
            }
        }

        public void SendGusState(GusState gusState)
        {
            var mappedGusState = _mappingHelper.Map<GusState, Models.Master.States.GusState>(gusState);
            using (IMasterProxy masterProxy = CreateMasterProxy())
            {
                masterProxy.SendGusState(mappedGusState);
            }
        }

        public void SendProducts(IEnumerable<Business.Model.Products.Product> products)
        {
            // ToList materializes the products before mapping, so a lazy sequence is enumerated
            // once here. A null products argument makes ToList throw ArgumentNullException.
            var mappedProducts = _mappingHelper.Map<IEnumerable<Business.Model.Products.Product>, IEnumerable<Models.Master.Products.Product>>(products.ToList());
            using (IMasterProxy masterProxy = CreateMasterProxy())
            {
                masterProxy.SendProducts(mappedProducts);
            }
        }

        public void SendUpdates(IEnumerable<Business.Model.Updates.Update> updates)
        {
            // Unlike SendProducts, the sequence is passed to the mapper as given, without
            // materializing it first.
            var mappedUpdates = _mappingHelper.Map<IEnumerable<Business.Model.Updates.Update>, IEnumerable<Models.Master.Updates.Update>>(updates);
            using (IMasterProxy masterProxy = CreateMasterProxy())
            {
                masterProxy.SendUpdates(mappedUpdates);
            }
        }

        public void SendAlerts(IEnumerable<Business.Model.Alerts.Alert> alerts)
        {
            var mappedAlerts = _mappingHelper.Map<IEnumerable<Business.Model.Alerts.Alert>, IEnumerable<Models.Master.Alerts.Alert>>(alerts);
            using (IMasterProxy masterProxy = CreateMasterProxy())
            {
                masterProxy.SendAlerts(mappedAlerts);
            }
        }

        public void SendUpdateResults(Guid callbackId, InstallationRequests updateResults)
        {
            // A single InstallationRequests value is mapped to a sequence of UpdateResult items
            // and sent with the callbackId unchanged.
            var mappedResults = _mappingHelper.Map<InstallationRequests, IEnumerable<Models.Master.UpdateResults.UpdateResult>>(updateResults);
            using (IMasterProxy masterProxy = CreateMasterProxy())
            {
                masterProxy.SendUpdateResults(callbackId, mappedResults);
            }
        }

        private IMasterProxy CreateMasterProxy()
        {
            // A new proxy is built per call, and the callers own it and dispose it through using.
            IMasterProxy masterProxy = new MasterProxy(_logHelperFactory, _masterProxyOptions, _certificateValidators);

            return masterProxy;
        }
    }
}
