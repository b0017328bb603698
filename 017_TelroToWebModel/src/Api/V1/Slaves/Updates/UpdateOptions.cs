/*
 * Bit flags that combine, so View|Download is 3 and all three together give 7.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.Slaves.Updates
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
