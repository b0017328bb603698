/*
 * Message picked by its MessageId that carries a full MasterConfiguration.
 */
using SA = TelroTo.Business.SignalRProxy.Attributes;

namespace TelroTo.Business.SignalRProxy.Models
{
    [SA.MessageId("C3843254-789B-431F-8BB7-FAC72821F170")]
    public class SetConfigurationMessage : Message
    {
        public MasterConfiguration MasterConfiguration { get; set; }
    }
}
