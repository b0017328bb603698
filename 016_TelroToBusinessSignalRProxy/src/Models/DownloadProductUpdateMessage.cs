/*
 * Download variant of the product update message, tagged with its own MessageId GUID, plus the
 * ProductUpdate item those messages list.
 */
using TelroTo.Business.SignalRProxy.Attributes;
using TelroTo.Common;

namespace TelroTo.Business.SignalRProxy.Models
{
    [MessageId("E43EC600-3C68-468C-9DA9-F46F1E0B521F")]
    public class DownloadProductUpdateMessage : ProductUpdateMessage
    {
        public DownloadProductUpdateMessage()
        {

        }
    }

    public class ProductUpdate
    {
        public int GpackId { get; set; }
    }
}
