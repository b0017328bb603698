/*
 * Master-side Lantedor update, adding nothing to the Update base.
 */
using TelroTo.OnlineServiceProxy.Models.Master.Alerts;

namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public class LantedorUpdate : Update
    {
    }
}
