// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoadConfigurationEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LoadConfigurationEventArgs : System.EventArgs
    {
        /// <summary>
        /// The entity whose configuration is to be loaded.
        /// </summary>
        public Guid Entity { get; set; }
    }
}
