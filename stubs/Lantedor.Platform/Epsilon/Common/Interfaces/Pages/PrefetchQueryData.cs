// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData; the host is not shipped.
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    /// <summary>
    /// An entity to fetch before a page shows it, with the parts of it to fetch.
    /// </summary>
    public partial class PrefetchQueryData
    {
    }
}
