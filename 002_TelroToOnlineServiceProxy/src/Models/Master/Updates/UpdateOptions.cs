/*
 * Bit flags: Download | Install is 6, and None, 0, sets no bit.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    [Flags]
    public enum UpdateOptions
    {
        None = 0,

        View = 1,

        Download = 2,

        Install = 4,
    }
}
