/*
 * Bit flags; Unknown is an alias of None, both 0, so neither sets any bit.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    [Flags]
    public enum UpdateOptions
    {
        None = 0,

        Unknown = None,

        View = 1,

        Download = 2,

        Install = 4,
    }
}
