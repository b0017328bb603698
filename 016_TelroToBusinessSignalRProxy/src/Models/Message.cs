using System;
using TelroTo.Business.SignalRProxy.JsonConverters;
using Newtonsoft.Json;

namespace TelroTo.Business.SignalRProxy.Models
{
    /// <summary>
    /// Id holds the MessageId attribute value of the concrete type, not a per-message identifier.
    /// </summary>
    [JsonConverter(typeof(MessageConverter))]
    public abstract class Message
    {
        /// <summary>
        /// Gets or sets the message identifier.
        /// </summary>
        /// <value>The message identifier.</value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the request identifier.
        /// </summary>
        /// <value>The request identifier.</value>
        public Guid RequestId { get; set; }
    }
}
