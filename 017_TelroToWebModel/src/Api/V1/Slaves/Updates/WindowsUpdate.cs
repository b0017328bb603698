using TelroTo.Web.Model.Api.V1.Slaves.Updates.Attributes;
using System;

namespace TelroTo.Web.Model.Api.V1.Slaves.Updates
{
    /// <summary>
    /// Object describing an update for Microsoft Windows.
    /// </summary>
    [UpdateType(Types = new[] {
        UpdateType.Windows
    })]
    public class WindowsUpdate : MicrosoftUpdate
    {
        /// <summary>
        /// Updates release id.
        /// </summary>
        public string? ReleaseId { get; set; }
    }
}
