using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    /// <summary>
    /// Requests gpacks by id and states whether the unit is a test unit.
    /// </summary>
    public class GpacksRequest
    {
        public IEnumerable<int> Ids { get; set; }
        public bool IsTestUnit { get; set; }
    }
}
