/*
 * Contract for talking to a master service in TelroTo.Business.Model types. Enroll is the only
 * member that returns something, a SlaveEnrollmentState. The rest push data one way with no reply:
 * the certificate as an X509Certificate2, state, products, updates and alerts, and update results
 * tagged with a callback Guid.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.OnlineServiceProxy
{
    public interface IMasterService
    {
        SlaveEnrollmentState Enroll(SlaveEnrollmentRequest slaveEnrollmentRequest);

        void UpdateSlaveCertificate(X509Certificate2 certificate);

        void SendGusState(GusState gusState);

        void SendProducts(IEnumerable<Product> products);

        void SendUpdates(IEnumerable<Update> updates);

        void SendAlerts(IEnumerable<Alert> alerts);

        void SendUpdateResults(System.Guid callbackId, InstallationRequests updateResults);
    }
}
