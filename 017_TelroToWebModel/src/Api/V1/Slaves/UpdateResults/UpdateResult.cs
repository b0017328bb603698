/*
 * One download or install run, when it happened, and a list of per-item details.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Api.V1.Slaves.UpdateResults
{
    public class UpdateResult
    {
        public DateTime Timestamp { get; set; }

        public UpdateOperation Operation { get; set; }

        public IEnumerable<UpdateResultDetail> UpdateResultDetails { get; set; }
    }
}
