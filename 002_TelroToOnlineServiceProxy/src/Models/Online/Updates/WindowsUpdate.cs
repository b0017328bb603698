/*
 * Online Windows update; its attribute makes UpdateConverter build this class when an update's
 * Type is Windows.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Attributes;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    [UpdateType(Types = new [] { UpdateType.Windows })]
    public class WindowsUpdate: MicrosoftUpdate
    {
        /// <summary>
        ///     Release ID (i.e. 1909)
        /// </summary>
        public string ReleaseId { get; set; }
    }
}
