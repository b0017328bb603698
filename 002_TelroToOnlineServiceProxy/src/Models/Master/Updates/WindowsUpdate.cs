/*
 * Master-side Windows update, adding ReleaseId to the Microsoft update fields; unlike the online
 * model it carries no UpdateType attribute.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Attributes;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;

namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public class WindowsUpdate: MicrosoftUpdate
    {
        /// <summary>
        ///     Release ID (i.e. 1909)
        /// </summary>
        public string ReleaseId { get; set; }
    }
}
