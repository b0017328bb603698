/*
 * Pairs a Security Center system id with its collection policy.
 */
using TelroTo.Common;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class SecurityCenterSystemInformation
    {
        public string SystemId { get; set; }
        public CollectionPolicy CollectionPolicy { get; set; }
    }
}
