/*
 * Bit flags that combine; for example, View | Install gives 5, and None is 0.
 */
using System;

namespace TelroTo.Web.Model.Web.Updates
{
    [Flags]
    public enum UpdateOptions
    {
        None = 0,
        View = 0x1,
        Download = 0x2,
        Install = 0x4
    }
}
