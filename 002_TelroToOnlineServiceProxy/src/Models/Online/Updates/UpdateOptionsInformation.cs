/*
 * An update's UpdateOptions together with an explanatory message.
 */
using TelroTo.OnlineServiceProxy.Models.Master.Alerts;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class UpdateOptionsInformation
    {
        public UpdateOptions Options { get; set; }
        public string Message { get; set; }
    }
}
