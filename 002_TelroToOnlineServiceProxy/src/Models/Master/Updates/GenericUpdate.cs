/*
 * Master-side plugin-style update that carries its installation instructions.
 */
using TelroTo.OnlineServiceProxy.Models.Master.States;

namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public class GenericUpdate : Update
    {
        public InstallationInstructions InstallationInstructions { get; set; }
    }
}
