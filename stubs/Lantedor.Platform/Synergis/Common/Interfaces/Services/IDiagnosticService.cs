// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IDiagnosticService; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// The workspace service that records diagnostic traces.
    /// </summary>
    public interface IDiagnosticService
    {
        void Trace(string message, Exception exception);
    }
}
