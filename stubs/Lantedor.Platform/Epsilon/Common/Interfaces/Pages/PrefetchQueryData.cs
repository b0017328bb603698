// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    /// <summary>
    /// An entity to fetch before a page shows it, with the parts of it to fetch.
    /// </summary>
    public class PrefetchQueryData
    {
        public PrefetchQueryData(Guid guid, ValidFlags flags)
        {
            Guid = guid;
            Flags = flags;
        }

        public Guid Guid { get; }

        public ValidFlags Flags { get; }
    }
}
