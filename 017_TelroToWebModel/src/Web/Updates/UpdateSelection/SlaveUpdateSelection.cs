using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Web.Model.Web.Updates.UpdateSelection
{
    /// <summary>
    /// SelectedUpdateIds starts as an empty sequence, so a slave with nothing selected needs no
    /// null check.
    /// </summary>
    public class SlaveUpdateSelection
    {
        /// <summary>
        /// Gus Id of the target slave.
        /// </summary>
        public string SlaveId { get; set; }

        /// <summary>
        /// Ids of the selected updates for that slave.
        /// </summary>
        public IEnumerable<int> SelectedUpdateIds { get; set; } = Enumerable.Empty<int>();
    }
}
