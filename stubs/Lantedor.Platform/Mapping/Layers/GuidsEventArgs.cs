// Stand-in for the host's Lantedor.Mapping.Layers.GuidsEventArgs; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// Carries a set of ids (the selected items).
    /// </summary>
    public class GuidsEventArgs : EventArgs
    {
        public IList<Guid> SelectedGuids { get; set; }
    }
}
