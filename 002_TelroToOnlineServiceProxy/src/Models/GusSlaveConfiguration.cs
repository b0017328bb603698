/*
 * Pairs a slave's unique identifier and system id with its GUS configuration and collection
 * policy.
 */
using TelroTo.Common;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class GusSlaveConfiguration
    {
        public string UniqueIdentifier { get; set; }
        public GusConfiguration GusConfiguration { get; set; }
        public string SystemId { get; set; }
        public CollectionPolicy CollectionPolicy { get; set; }
    }
}
