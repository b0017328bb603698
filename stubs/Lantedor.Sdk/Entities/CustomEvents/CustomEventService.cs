// Stand-in for the SDK's custom event service of the system configuration (the host SDK is not shipped).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Entities.CustomEvents
{
    public class CustomEventService
    {
        private readonly List<CustomEvent> _customEvents = new List<CustomEvent>();

        public IList<CustomEvent> CustomEvents
        {
            get { return _customEvents.AsReadOnly(); }
        }

        /// <summary>Registers a custom event under the next free id.</summary>
        public CustomEvent Add(string name, Guid sourceEntityType)
        {
            CustomEvent customEvent = new CustomEvent(_customEvents.Select(ce => ce.Id).DefaultIfEmpty(0).Max() + 1, name, sourceEntityType);
            _customEvents.Add(customEvent);
            return customEvent;
        }
    }
}
