using System.Collections.Generic;

namespace TelroTo.Business.Model.Gpacks
{
    /// <summary>
    /// Asks the online service for the gpacks of the given ids.
    /// </summary>
    public class GpacksRequest
    {
        public IEnumerable<int> Ids { get; set; }

        public bool IsTestUnit { get; set; }
    }
}
