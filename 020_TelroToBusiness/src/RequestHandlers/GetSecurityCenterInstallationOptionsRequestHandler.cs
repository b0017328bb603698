/*
 * Works out which Security Center installation questions apply to a set of selected machines. A
 * machine counts only when its update information includes a Security Center item. Each such
 * machine adds CollectionPolicy. A machine whose known slave record already lists the Security
 * Center product also adds SqlUpgrade. The answers are merged over all machines, and a null or
 * empty selection gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.RequestHandlers;
using TelroTo.Core;

namespace TelroTo.Business.RequestHandlers
{
    /// <summary>
    /// What to ask before installing Security Center on the selected machines: its collection
    /// policy wherever it is installed, and the SQL upgrade where it replaces an installed one.
    /// </summary>
    public class GetSecurityCenterInstallationOptionsRequestHandler :
        IRequestHandler<GetSecurityCenterInstallationOptionsRequest, IEnumerable<SecurityCenterInstallationOptions>>
    {
        private readonly IUpdateServiceBehavior _updateServiceBehavior;

        public GetSecurityCenterInstallationOptionsRequestHandler(IUpdateServiceBehavior updateServiceBehavior)
        {
            _updateServiceBehavior = updateServiceBehavior;
        }

        public Task<IEnumerable<SecurityCenterInstallationOptions>> HandleAsync(GetSecurityCenterInstallationOptionsRequest request, CancellationToken cancellationToken)
        {
            // A SortedSet drops duplicates across machines and orders by enum value, so
            // CollectionPolicy (1) comes before SqlUpgrade (2).
            var options = new SortedSet<SecurityCenterInstallationOptions>();
            foreach (var machine in request.SelectedMachines ?? Enumerable.Empty<Model.ProductModels.SlaveProductUpdateInformations>())
            {
                // Comparing with != true treats a null anywhere in the chain as having no Security
                // Center item.
                if (machine.ProductUpdateInformations?.ProductUpdateInformation?.Any(p => p.Type == GpackItemType.SecurityCenter) != true)
                {
                    continue;
                }

                options.Add(SecurityCenterInstallationOptions.CollectionPolicy);
                // An unknown slave id yields null, and so no SQL upgrade. Example: one fresh
                // machine and one with Security Center installed give [CollectionPolicy,
                // SqlUpgrade].
                if (_updateServiceBehavior.GetSlave(machine.Id)?.Products?.Any(p => p.IdEquals(ProductIds.SecurityCenter)) == true)
                {
                    options.Add(SecurityCenterInstallationOptions.SqlUpgrade);
                }
            }

            return Task.FromResult<IEnumerable<SecurityCenterInstallationOptions>>(options.ToList());
        }
    }
}
