/*
 * Per-product result of an update operation: the product's id, name and version, a text detail,
 * and an UpdateOperationResult value.
 */
using System;
using TelroTo.OnlineServiceProxy.Models.Master.States;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;

namespace TelroTo.OnlineServiceProxy.Models.Master.UpdateResults
{
    public class UpdateResultDetail
    {
        public Guid ProductId { get; set; }
        public string Name { get; set; }
        public string Details { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// The UpdateOperationResult value; Details holds the accompanying text.
        /// </summary>
        public UpdateOperationResult UpdateResult { get; set; }
    }
}
