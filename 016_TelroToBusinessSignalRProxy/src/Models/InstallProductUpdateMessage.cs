/*
 * Install variant of the product update message, adding nothing but its own MessageId GUID.
 */
using TelroTo.Business.SignalRProxy.Attributes;
using TelroTo.Common;

namespace TelroTo.Business.SignalRProxy.Models
{
    [MessageId("3F021178-0243-4D5D-BF4F-6C7A7E772B5D")]
    public class InstallProductUpdateMessage : ProductUpdateMessage
    {
        public InstallProductUpdateMessage()
        {
        }
    }
}
