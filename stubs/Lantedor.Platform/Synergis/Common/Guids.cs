// Stand-in for the host's Lantedor.Synergis.Common.Guids; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common
{
    public static class Guids
    {
        public static readonly Guid SystemConfiguration = new Guid("00000000-0000-0000-0000-000000000007");
    }
}
