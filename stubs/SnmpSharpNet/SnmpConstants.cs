// Stand-in for SnmpSharpNet (not served here): the SMI type tags, their names, and the USM report OIDs.
namespace SnmpSharpNet
{
    public static class SnmpConstants
    {
        public const byte SMI_INTEGER = 0x02;
        public const byte SMI_STRING = 0x04;
        public const byte SMI_NULL = 0x05;
        public const byte SMI_OBJECTID = 0x06;
        public const byte SMI_IPADDRESS = 0x40;
        public const byte SMI_COUNTER32 = 0x41;
        public const byte SMI_GAUGE32 = 0x42;
        public const byte SMI_TIMETICKS = 0x43;
        public const byte SMI_OPAQUE = 0x44;
        public const byte SMI_COUNTER64 = 0x46;
        public const byte SMI_NOSUCHOBJECT = 0x80;
        public const byte SMI_NOSUCHINSTANCE = 0x81;
        public const byte SMI_ENDOFMIBVIEW = 0x82;

        /// <summary>usmStatsNotInTimeWindows: the report an agent sends when the engine time is off.</summary>
        internal const string UsmStatsNotInTimeWindows = "1.3.6.1.6.3.15.1.1.2.0";

        public static string GetTypeName(byte type)
        {
            switch (type)
            {
                case SMI_INTEGER: return "Integer32";
                case SMI_STRING: return "OctetString";
                case SMI_NULL: return "Null";
                case SMI_OBJECTID: return "ObjectId";
                case SMI_IPADDRESS: return "IPAddress";
                case SMI_COUNTER32: return "Counter32";
                case SMI_GAUGE32: return "Gauge32";
                case SMI_TIMETICKS: return "TimeTicks";
                case SMI_OPAQUE: return "Opaque";
                case SMI_COUNTER64: return "Counter64";
                case SMI_NOSUCHOBJECT: return "NoSuchObject";
                case SMI_NOSUCHINSTANCE: return "NoSuchInstance";
                case SMI_ENDOFMIBVIEW: return "EndOfMibView";
                default: return "Unknown";
            }
        }
    }
}
