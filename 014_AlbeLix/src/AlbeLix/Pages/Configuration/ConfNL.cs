/*
 * Plain data holders for entity, SNMP and SQL Server settings. Each class has only auto-properties
 * and a parameterless constructor that sets every string to empty, every bool to false and the
 * single int to zero, so a new instance returns no nulls until a caller assigns one. Nothing here
 * reads, checks or stores the values, and ports are kept as strings, so no numeric range is
 * enforced.
 */
using System;

namespace AlbeLix.Pages.Configuration
{
    /// <summary>
    /// Flat per-entity record whose EntityGuid is a string, while EntityList holds a System.Guid,
    /// so comparing the two needs a conversion.
    /// </summary>
    public class NLList
    {
        public string EntityGuid { get; set; }
        public string EntityName { get; set; }
        public string EntityDesc { get; set; }
        public string EntityReserve1 { get; set; }
        public string EntityReserve2 { get; set; }
        public string IP { get; set; }
        public string V3Name { get; set; }
        public string V3Password { get; set; }
        public string V3PasswordAES { get; set; }
        public string SiteID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PasswordAES { get; set; }
        /// <summary>
        /// Text rather than a number; an empty string means nothing has been set.
        /// </summary>
        public string HttpsPort { get; set; }
        public string HostName { get; set; }
        public string Type { get; set; }
        public string SQLAccount { get; set; }
        public string SQLPassword { get; set; }
        public string SQLDatabase { get; set; }
        public string SQLPath { get; set; }
        public string SQLServer { get; set; }
        public string SQLAuthentication { get; set; }
        public string SNMPPort { get; set; }

        /// <summary>
        /// Defaulting to empty lets callers concatenate or compare fields straight after
        /// construction without null checks.
        /// </summary>
        public NLList()
        {
            EntityGuid = "";
            EntityName = "";
            EntityDesc = "";
            EntityReserve1 = "";
            EntityReserve2 = "";
            IP = "";
            V3Name = "";
            V3Password = "";
            V3PasswordAES = "";
            SiteID = "";
            UserName = "";
            Password = "";
            PasswordAES = "";
            HttpsPort = "";
            HostName = "";
            Type = "";
            SQLAccount = "";
            SQLPassword = "";
            SQLDatabase = "";
            SQLPath = "";
            SQLServer = "";
            SQLAuthentication = "";
            SNMPPort = "";
        }
    }

    /// <summary>
    /// Repeats the SQL fields of NLList under the same names, but spells the HTTPS port HTTPSPort
    /// where NLList uses HttpsPort, so the two cannot be copied by matching property names.
    /// </summary>
    public class SNMPSettings
    {
        public string EntityGuid { get; set; }
        public string HostName { get; set; }
        public string UseName { get; set; }
        public string Password { get; set; }
        public string PasswordMD5 { get; set; }
        public string PasswordDES { get; set; }
        public string ReadCommunity { get; set; }
        public string WriteCommunity { get; set; }
        public string DeviceType { get; set; }
        /// <summary>
        /// The only non-string member; it starts at 0, and no allowed values are fixed here.
        /// </summary>
        public int OptionVersion { get; set; }
        public string SQLAccount { get; set; }
        public string SQLPassword { get; set; }
        public string SQLDatabase { get; set; }
        public string SQLPath { get; set; }
        public string SQLServer { get; set; }
        public string SQLAuthentication { get; set; }
        public string SNMPPort { get; set; }
        public string HTTPSPort { get; set; }

        public SNMPSettings()
        {
            EntityGuid = "";
            HostName = "";
            UseName = "";
            Password = "";
            PasswordMD5 = "";
            PasswordDES = "";
            ReadCommunity = "";
            WriteCommunity = "";
            DeviceType = "";
            OptionVersion = 0;
            SQLAccount = "";
            SQLPassword = "";
            SQLDatabase = "";
            SQLPath = "";
            SQLServer = "";
            SQLAuthentication = "";
            SNMPPort = "";
            HTTPSPort = "";
        }
    }

    /// <summary>
    /// Declared without an access modifier, so unlike the public classes above it is internal and
    /// visible only inside this assembly; all three version flags start false.
    /// </summary>
    class SNMPTrapReceiveSettings
    {
        public string EntityGuid { get; set; }
        public bool EnableV1 { get; set; }
        public bool EnableV2c { get; set; }
        public bool EnableV3 { get; set; }
        public string Port { get; set; }

        public SNMPTrapReceiveSettings()
        {
            EntityGuid = "";
            EnableV1 = false;
            EnableV2c = false;
            EnableV3 = false;
            Port = "";
        }
    }

    /// <summary>
    /// Per-entity switch, false by default; EntityList has its own EnableEvent as a string, so
    /// moving values between the two needs conversion.
    /// </summary>
    class SNMPTrapToEvent
    {
        public string EntityGuid { get; set; }
        public bool EnableEvent { get; set; }

        public SNMPTrapToEvent()
        {
            EntityGuid = "";
            EnableEvent = false;
        }
    }

    /// <summary>
    /// Holds one user name and three password fields, all empty by default.
    /// </summary>
    class SNMPTrapv3Receiver
    {
        public string EntityGuid { get; set; }
        public string UseName { get; set; }
        public string Password { get; set; }
        public string PasswordAES { get; set; }
        public string PasswordDis { get; set; }

        public SNMPTrapv3Receiver()
        {
            EntityGuid = "";
            UseName = "";
            Password = "";
            PasswordAES = "";
            PasswordDis = "";
        }

    }

    /// <summary>
    /// Carries the same six SQL fields as NLList and SNMPSettings; SQLAuthentication is free text
    /// with no fixed set of values here.
    /// </summary>
    class SQLServerSettings
    {
        public string EntityGuid { get; set; }
        public string SQLAccount { get; set; }
        public string SQLPassword { get; set; }
        public string SQLDatabase { get; set; }
        public string SQLPath { get; set; }
        public string SQLServer { get; set; }
        public string SQLAuthentication { get; set; }

        public SQLServerSettings()
        {
            EntityGuid = "";
            SQLAccount = "";
            SQLPassword = "";
            SQLDatabase = "";
            SQLPath = "";
            SQLServer = "";
            SQLAuthentication = "";
        }
    }
}
