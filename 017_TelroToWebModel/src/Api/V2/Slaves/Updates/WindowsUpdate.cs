/*
 * Windows-type update that adds a release identifier to MicrosoftUpdate.
 */
using TelroTo.Web.Model.Api.V2.Slaves.Updates.Attributes;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    [UpdateType(Types = new[] { UpdateType.Windows })]
    public class WindowsUpdate : MicrosoftUpdate
    {
        public string ReleaseId { get; set; }
    }
}
