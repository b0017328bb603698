/*
 * Bit flags that a value may combine; for example, Download|Install is 6.
 */
using System;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    [Flags]
    public enum UpdateOptions
    {
        None        = 0x0000,

        View	    = 0x0001,
        Download    = 0x0002,
        Install     = 0x0004,
    }
}
