using System;

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master asks for the latest update results; the answer carries CallbackId.
    /// </summary>
    public class GetUpdateResultsMessage : Message
    {
        public Guid CallbackId { get; set; }
    }
}
