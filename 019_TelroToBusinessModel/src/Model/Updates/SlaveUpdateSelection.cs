using System.Collections.Generic;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// The updates selected for a slave.
    /// </summary>
    public class SlaveUpdateSelection
    {
        public string SlaveId { get; set; }

        public IEnumerable<int> SelectedUpdateIds { get; set; }
    }
}
