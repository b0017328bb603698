// Stand-in for the host's Platform.Interfaces.UI.Pages.ICustomConfigPage; the host is not shipped.
using System;

namespace Platform.Interfaces.UI.Pages
{
    /// <summary>
    /// A configuration page that a plug-in registers.
    /// </summary>
    public interface ICustomConfigPage : IDisposable
    {
    }
}
