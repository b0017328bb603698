/*
 * Message picked by its MessageId; each element of Updates passes through UpdateConverter to its
 * concrete type.
 */
using System.Collections.Generic;
using SA = TelroTo.Business.SignalRProxy.Attributes;

namespace TelroTo.Business.SignalRProxy.Models
{
    [SA.MessageId("F2CD3392-B61E-4C07-B97F-6EAB3F378EFF")]
    public class UpdateMessage : Message
    {
        public List<Update> Updates { get; set; }
    }
}
