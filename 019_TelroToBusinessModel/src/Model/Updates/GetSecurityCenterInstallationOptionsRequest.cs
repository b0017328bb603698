using System.Collections.Generic;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Asks which options the Security Center installation on the selected machines needs.
    /// </summary>
    public class GetSecurityCenterInstallationOptionsRequest : IRequest<IEnumerable<SecurityCenterInstallationOptions>>
    {
        public IEnumerable<SlaveProductUpdateInformations> SelectedMachines { get; set; }
    }
}
