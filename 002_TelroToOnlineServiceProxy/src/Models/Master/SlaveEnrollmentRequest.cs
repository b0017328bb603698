/*
 * Enrollment data for a slave: GUS id, name and optional server id.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Master
{
    public class SlaveEnrollmentRequest
    {
        public string GusId { get; set; }
        public string Name { get; set; }
        public Guid? ServerId { get; set; }
    }
}
