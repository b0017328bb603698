/*
 * Outcome of one update operation: when it ran, which operation it was, and a result for each
 * product.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models.Master.UpdateResults
{
    public class UpdateResult
    {
        public DateTime Timestamp { get; set; }
        
        public UpdateOperation Operation { get; set; }
        
        /// <summary>
        /// One entry per product that the operation touched.
        /// </summary>
        public IEnumerable<UpdateResultDetail> UpdateResultDetails { get; set; }
    }
}
