// Stand-in for the host's Lantedor.Platform.Interfaces.Services.IWidgetService; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Services
{
    /// <summary>
    /// The workspace service that knows the widget categories.
    /// </summary>
    public interface IWidgetService
    {
        /// <summary>
        /// The category of that id, or null when it is unknown.
        /// </summary>
        IWidgetCategory GetWidgetCategory(Guid categoryId);
    }
}
