/*
 * Combinable bit flags: View is 1, Download 2 and Install 4.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.Test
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
