/*
 * Holds one contract record: its id, contract number, type, and optional start and end dates.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class Sma
    {
        public Guid Id { get; set; }
        public string ContractNumber { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Type { get; set; }
    }
}
