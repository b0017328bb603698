using System;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// What may be done with an update; IsUpdateSizeAvailable tells whether its size is known.
    /// </summary>
    [Flags]
    public enum UpdateOptions
    {
        None = 0,
        Download = 0x2,
        Update = 0x4,
        Restart = 0x8,
        IsUpdateSizeAvailable = 0x10
    }
}
