using System;

namespace TelroTo.Business.SignalRProxy.Models
{
    /// <summary>
    /// Base for requests whose reply is correlated by CallbackId.
    /// </summary>
    public abstract class CallbackMessage : Message
    {
        /// <summary>
        /// Gets or sets the callback identifier.
        /// </summary>
        /// <value>The callback identifier.</value>
        public Guid CallbackId { get; set; }
    }
}
