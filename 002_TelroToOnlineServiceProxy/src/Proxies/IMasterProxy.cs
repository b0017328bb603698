/*
 * Master contract in Models.Master types that mirrors IMasterService, which uses Business.Model
 * types. Here the certificate travels as a SlaveCertificate and not an X509Certificate2, and
 * update results travel as a sequence and not as InstallationRequests.
 */
using TelroTo.OnlineServiceProxy.Models.Master;
using TelroTo.OnlineServiceProxy.Models.Master.Alerts;
using TelroTo.OnlineServiceProxy.Models.Master.Products;
using TelroTo.OnlineServiceProxy.Models.Master.States;
using TelroTo.OnlineServiceProxy.Models.Master.Updates;
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface IMasterProxy : IDisposable
    {
        SlaveEnrollmentState Enroll(SlaveEnrollmentRequest slaveEnrollmentRequest);

        void UpdateSlaveCertificate(SlaveCertificate slaveCertificate);

        void SendGusState(GusState gusState);

        void SendProducts(IEnumerable<Product> products);

        void SendUpdates(IEnumerable<Update> updates);

        void SendAlerts(IEnumerable<Alert> alerts);

        /// <summary>
        /// An unqualified UpdateResult would resolve to the enum in the imported
        /// Models.Master.Updates, so this type is named in full.
        /// </summary>
        void SendUpdateResults(Guid callbackId, IEnumerable<Models.Master.UpdateResults.UpdateResult> updateResults);
    }
}
