using System.Collections.Generic;

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master asks the slave to download or install updates.
    /// </summary>
    public class UpdateMessage : Message
    {
        public List<Update> Updates { get; set; }
    }
}
