// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Pages.Delegates; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    /// <summary>
    /// Types shared by the configuration pages.
    /// </summary>
    public static class Delegates
    {
        /// <summary>
        /// The presenter of a sub page: a page of the configuration tool that shows one sub-entity of the
        /// displayed entity through a page control of its own.
        /// </summary>
        public class ConfigurationSubPagePresenter
        {
            public IBOEntity Entity { get; set; }

            public Guid EntityGuid { get; set; }

            public object SpecificPage { get; set; }
        }
    }
}
