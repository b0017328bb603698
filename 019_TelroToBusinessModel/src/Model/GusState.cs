using System;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// State of a GUS: what the update service is doing and its version.
    /// </summary>
    public class GusState
    {
        public UpdateServiceState UpdateState { get; set; }

        public Version Version { get; set; }
    }
}
