using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Updates;
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// gpack response model - actual response (Api dependency)
    /// Online health service code: GpackConfiguration.cs
    /// </summary>
    public class GpackConfiguration
    {
        /// <summary>
        /// Gpack configuration as returned by the service.
        /// </summary>
        public DateTime GeneratedDate { get; set; }
        /// <summary>
        /// Holds concrete Update subclasses, chosen by UpdateConverter.
        /// </summary>
        public List<Update> Updates { get; set; }
        
        public ApplicationContent ApplicationContent { get; set; }
    }
}
