/*
 * GUS state report. ApiVersion has no setter and is always 4.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.States
{
    public class GusState
    {
        public UpdateServiceState UpdateState { get; set; }
        
        public string Version { get; set; }

        public int ApiVersion { get; } = 4;
    }
}
