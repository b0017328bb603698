/*
 * Online update for the Plugin type; its attribute makes UpdateConverter build this class when
 * Type is Plugin.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Attributes;
using TelroTo.OnlineServiceProxy.Models.Master.Alerts;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    [UpdateType(Types = new[] { UpdateType.Plugin })]
    public class GenericUpdate : Update
    {
        public InstallationInstructions InstallationInstructions { get; set; }
    }
}
