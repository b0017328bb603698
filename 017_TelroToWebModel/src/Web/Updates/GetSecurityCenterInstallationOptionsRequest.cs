/*
 * Request body listing each selected machine's slave Id with its chosen product update
 * information.
 */
using TelroTo.Web.Model.Web.Updates.UpdateSelection;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// SelectedMachines is null unless set.
    /// </summary>
    public class GetSecurityCenterInstallationOptionsRequest
    {
        /// <summary>
        /// Selected machines information.
        /// </summary>
        public IEnumerable<SlaveProductUpdateInformations> SelectedMachines { get; set; }
    }
}
