// Stand-in for the host's Lantedor.Synergis.Common.Guids; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common
{
    public static class Guids
    {
        public static readonly Guid SystemConfiguration = new Guid("00000000-0000-0000-0000-000000000007");

        public static readonly Guid SystemPartition = new Guid("00000000-0000-0000-0000-00000000000a");

        public static readonly Guid RootPartition = new Guid("00000000-0000-0000-0000-00000000000b");

        public static readonly Guid MasterPartition = new Guid("00000000-0000-0000-0000-00000000000c");

        public static readonly Guid LicenseCategory_AutoVu = new Guid("00000000-0000-0000-0000-000000000101");

        public static readonly Guid LicenseCategory_Omnicast = new Guid("00000000-0000-0000-0000-000000000102");

        public static readonly Guid LicenseCategory_SecurityCenter = new Guid("00000000-0000-0000-0000-000000000103");

        public static readonly Guid LicenseCategory_Synergis = new Guid("00000000-0000-0000-0000-000000000104");

        public static readonly Guid DefaultMapId = new Guid("1CC883F2-6BF8-4EBB-9AE2-2FFB9F563EF0");
    }
}
