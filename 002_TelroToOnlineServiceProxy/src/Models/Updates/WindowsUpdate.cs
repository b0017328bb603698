/*
 * Tags itself with the Windows update type and adds a release id.
 */
using TelroTo.OnlineServiceProxy.Attributes;

namespace TelroTo.OnlineServiceProxy.Models.Updates
{
    [UpdateType(Types = new[] { UpdateType.Windows })]
    public class WindowsUpdate : MicrosoftUpdate
    {
        public string ReleaseId { get; set; }
    }
}
