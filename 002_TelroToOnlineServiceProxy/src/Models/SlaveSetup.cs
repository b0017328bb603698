/*
 * Describes a slave's role flags and unique identifier; the constructor starts it as authenticated
 * and online, while the other flags default to false.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class SlaveSetup
    {
        public bool IsLocal { get; set; }
        public bool IsMasterSet { get; set; }
        public bool IsMaster { get; set; }
        public string UniqueIdentifier { get; set; }

        public bool IsAuthenticated { get; set; }
        public bool IsOnline { get; set; }

        public SlaveSetup()
        {
            this.IsAuthenticated = true;
            this.IsOnline = true;
        }
    }
}
