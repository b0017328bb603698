// Stand-in for the host's Lantedor.Configuration.Settings.Sections.ProcessCleanerActions; the host is not shipped.
using System;

namespace Lantedor.Configuration.Settings.Sections
{
    [Flags]
    public enum ProcessCleanerActions
    {
        None = 0,
        Dump = 1,
        Kill = 2
    }
}
