// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.CopyConfig.AddAdditionalConfigurationPageEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.CopyConfig
{
    public class AddAdditionalConfigurationPageEventArgs : EventArgs
    {
    }
}
