// Stand-in for the host's Lantedor.Synergis.Common.Guids; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common
{
    public static partial class Guids
    {
        public static readonly Guid DefaultMapId = new Guid("1CC883F2-6BF8-4EBB-9AE2-2FFB9F563EF0");
    }
}
