using System.Collections.Generic;

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// The master asks for the updates of the slave, limited to the selected ones.
    /// </summary>
    public class GetUpdatesMessage : Message
    {
        public IEnumerable<int> SelectedUpdateIds { get; set; }
    }
}
