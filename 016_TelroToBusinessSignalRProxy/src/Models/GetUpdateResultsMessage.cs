/*
 * Callback message with no fields of its own, picked by its MessageId.
 */
using SA = TelroTo.Business.SignalRProxy.Attributes;

namespace TelroTo.Business.SignalRProxy.Models
{
    [SA.MessageId("20A253D8-8E70-43D4-9815-B6F8502DDA0F")]
    public class GetUpdateResultsMessage : CallbackMessage
    {
    }
}
