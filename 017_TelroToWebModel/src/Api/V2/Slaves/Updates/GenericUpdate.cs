/*
 * Plugin update model that adds installation instructions to the Update fields.
 */
using TelroTo.Web.Model.Api.V2.Slaves.Updates.Attributes;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    [UpdateType(Types = new[] { UpdateType.Plugin })]
    public class GenericUpdate : Update
    {
        public InstallationInstructions InstallationInstructions { get; set; }
    }
}
