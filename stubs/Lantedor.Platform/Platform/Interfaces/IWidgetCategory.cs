// Stand-in for the host's Lantedor.Platform.Interfaces.IWidgetCategory; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces
{
    public interface IWidgetCategory
    {
        string Name { get; }

        Guid Id { get; }

        int Priority { get; }
    }
}
