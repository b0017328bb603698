/*
 * Message picked by its MessageId, carrying an enrollment state that is mapped to the domain enum.
 */
using SA = TelroTo.Business.SignalRProxy.Attributes;

namespace TelroTo.Business.SignalRProxy.Models
{
    public enum SlaveEnrollmentState
    {
        /// <summary>
        /// Zero value, kept when the JSON omits EnrollmentState.
        /// </summary>
        None,
        Pending,
        Approved,
        Rejected
    }

    [SA.MessageId("D5990773-8A1D-4554-9DB4-5FC5A5F5EA68")]
    public class EnrollmentStateMessage : Message
    {
        public SlaveEnrollmentState EnrollmentState { get; set; }
    }
}
