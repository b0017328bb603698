using System.Collections.Generic;
using System.Linq;
using SA = TelroTo.Business.SignalRProxy.Attributes;

namespace TelroTo.Business.SignalRProxy.Models
{
    /// <summary>
    /// Defaults to empty, so a message without the field still gives a non-null sequence.
    /// </summary>
    [SA.MessageId("34B581C8-8347-4E8A-89F7-86D57907D370")]
    public class GetUpdatesMessage : Message
    {
        /// <summary>
        /// Gets or sets the update selection criteria.
        /// </summary>
        /// <value>The update selection criteria.</value>
        public IEnumerable<int> SelectedUpdateIds { get; set; } = Enumerable.Empty<int>();
    }
}
