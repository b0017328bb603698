using System.Collections.Generic;

namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Options to reach another GUS; GusRouteIds lists the GUS a request went through.
    /// </summary>
    public class GusServiceOptions : ServiceOptions
    {
        public string GusId { get; set; }

        public IEnumerable<string> GusRouteIds { get; set; }
    }
}
