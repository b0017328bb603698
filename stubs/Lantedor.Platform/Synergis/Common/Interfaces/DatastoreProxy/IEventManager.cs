// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEventManager; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Routables;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEventManager
    {
        /// <summary>
        /// Returns false when the action could not be sent.
        /// </summary>
        bool SendAction(Routable action);

        DescriptionHelper BuildDescriptionHelper(List<string> descriptions);
    }
}
