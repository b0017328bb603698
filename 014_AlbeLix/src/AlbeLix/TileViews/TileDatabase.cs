/*
 * Defines plain data-holder types for entity events, entity flags, device status readings,
 * connection counts, configuration rows and SNMP-related settings. Each type is only
 * auto-implemented get/set properties plus a parameterless constructor that writes defaults: empty
 * strings, false, zero, or, for M8Data, eight-slot arrays of empty strings. None of the types hold
 * logic or validation, and none reference another type. Records are tied together only by shared
 * string fields such as EntityGuid, MAC_Address or HostName, which callers match themselves.
 * Because nearly every reading is a string, callers parse and format values on their own, and an
 * empty string is the state the constructors leave behind.
 */
using System;


namespace AlbeLix.TileViews
{
    /// <summary>
    /// Holds one event tied to an entity by EntityGuid. The constructor sets all four fields to
    /// empty strings, so an unfilled record reads as blanks instead of null.
    /// </summary>
    public class EntityEvent
    {
        /// <summary>
        /// EntityGuid is a string here and in the other types that carry it, not System.Guid.
        /// Comparing with == is ordinal and case-sensitive, so the same GUID written in different
        /// letter case would not match.
        /// </summary>
        public string EntityGuid
        {
            get;
            set;
        }
        /// <summary>
        /// Time is plain text with no format enforced here. Sorting events by it compares
        /// characters, not instants, unless the caller parses it first.
        /// </summary>
        public string Time
        {
            get;
            set;
        }
        public string IP
        {
            get;
            set;
        }
        public string Message
        {
            get;
            set;
        }
        public EntityEvent()
        {
            EntityGuid = "";
            Time = "";
            IP = "";
            Message = "";
        }
    }
    /// <summary>
    /// Internal, so it is visible only inside this assembly. Both flags start false, so a new entry
    /// has events and monitoring off until a caller sets them.
    /// </summary>
    internal class EntityList
    {
        public string EntityGuid
        {
            get;
            set;
        }
        public bool EnableEvent
        {
            get;
            set;
        }

        public bool Monitoring
        {
            get;
            set;
        }
        public EntityList()
        {
            EntityGuid = "";
            EnableEvent = false;
            Monitoring = false;
        }
    }
    /// <summary>
    /// Flat snapshot of one device's status, electrical readings, counters and battery test data,
    /// identified by MAC_Address, HostName and Index. Every value is a string, including numbers
    /// and dates.
    /// </summary>
    public class FPData
    {
        public string MAC_Address
        {
            get;
            set;
        }
        public string HostName
        {
            get;
            set;
        }
        public string Index
        {
            get;
            set;
        }
        public string Time
        {
            get;
            set;
        }
        public string DeviceID
        {
            get;
            set;
        }
        public string ModelNumber
        {
            get;
            set;
        }

        public string SystemFaultStatus
        {
            get;
            set;
        }
        public string ACFaultStatus
        {
            get;
            set;
        }
        public string FAIStatus
        {
            get;
            set;
        }
        public string OutputLatchingOnFAI
        {
            get;
            set;
        }
        /// <summary>
        /// Voltage and current readings are stored as text, so units and decimal format are
        /// whatever the code filling this object writes. An empty string means nothing has been
        /// assigned since construction.
        /// </summary>
        public string ACInputVoltage
        {
            get;
            set;
        }
        public string OutputVoltage
        {
            get;
            set;
        }
        public string OutputCurrent
        {
            get;
            set;
        }
        public string BatteryVoltage
        {
            get;
            set;
        }
        public string BatteryChargeCurrent
        {
            get;
            set;
        }
        public string BatteryFaultDetect
        {
            get;
            set;
        }
        public string TotalPowerUpTime
        {
            get;
            set;
        }
        public string BatteryInstalledTime
        {
            get;
            set;
        }
        /// <summary>
        /// Counters are strings too. int.Parse on the default empty string throws FormatException,
        /// so arithmetic on these needs a check or TryParse first.
        /// </summary>
        public string NumberOfACFaultDetected
        {
            get;
            set;
        }
        public string NumberOfSystemFaultDetected
        {
            get;
            set;
        }


        public string RatedBatteryLife
        {
            get;
            set;
        }
        public string RatedCapacity
        {
            get;
            set;
        }
        public string BatteryStateOfCharge
        {
            get;
            set;
        }
        public string BatteryStatus
        {
            get;
            set;
        }

        public string BatteryTestStatus
        {
            get;
            set;
        }
        /// <summary>
        /// Dates and durations such as this one are kept as text, not DateTime or TimeSpan, so no
        /// calendar rules are applied when they are set.
        /// </summary>
        public string BatteryLastTestDate
        {
            get;
            set;
        }
        public string BatteryLastTestDischargeTime
        {
            get;
            set;
        }
        public string RepeatTestInterval
        {
            get;
            set;
        }
        public string Version
        {
            get;
            set;
        }
        public string SystemFaultDescription
        {
            get;
            set;
        }
        public string BatteryTestsPerformed
        {
            get;
            set;
        }
        public string BatteryTestsFailed
        {
            get;
            set;
        }
        public string RequiredBatteryRuntime
        {
            get;
            set;
        }
        public string ActualStandby
        {
            get;
            set;
        }
        public string BatteryScheduleTestDateTime
        {
            get;
            set;
        }
        public string ResetOutput
        {
            get;
            set;
        }
        public string OutputResetDelay
        {
            get;
            set;
        }
        /// <summary>
        /// Assigns an empty string to all of the class's properties, so none of them is null on a
        /// fresh instance.
        /// </summary>
        public FPData()
        {
            MAC_Address = "";
            HostName = "";
            Index = "";
            Time = "";

            DeviceID = "";
            ModelNumber = "";

            SystemFaultStatus = "";
            ACFaultStatus = "";
            FAIStatus = "";
            OutputLatchingOnFAI = "";
            ACInputVoltage = "";
            OutputVoltage = "";
            OutputCurrent = "";
            BatteryVoltage = "";
            BatteryChargeCurrent = "";
            BatteryFaultDetect = "";
            TotalPowerUpTime = "";
            BatteryInstalledTime = "";
            NumberOfACFaultDetected = "";
            NumberOfSystemFaultDetected = "";

            RatedBatteryLife = "";
            RatedCapacity = "";
            BatteryStateOfCharge = "";
            BatteryStatus = "";
            BatteryTestStatus = "";
            BatteryLastTestDate = "";
            BatteryLastTestDischargeTime = "";
            RepeatTestInterval = "";
            Version = "";
            SystemFaultDescription = "";
            BatteryTestsPerformed = "";
            BatteryTestsFailed = "";
            RequiredBatteryRuntime = "";
            ActualStandby = "";
            BatteryScheduleTestDateTime = "";
            ResetOutput = "";
            OutputResetDelay = "";
        }
    }
    /// <summary>
    /// The constructor is private, so only code inside Hyperlink can call new Hyperlink(). When it
    /// does run, both fields start as empty strings.
    /// </summary>
    internal class Hyperlink
    {
        public string SiteID
        {
            get;
            set;
        }
        public string IPAddress
        {
            get;
            set;
        }
        private Hyperlink()
        {
            SiteID = "";
            IPAddress = "";
        }
    }
    /// <summary>
    /// Per-channel values are held in parallel string arrays: the same index in every array refers
    /// to the same channel. For example, Description[2], Voltage[2] and Status[2] all describe the
    /// third channel.
    /// </summary>
    public class M8Data
    {
        /// <summary>
        /// MAC_Address, HostName and Index are not assigned by the M8Data constructor, so on a new
        /// instance they start as null, unlike the array slots, which start as empty strings.
        /// </summary>
        public string MAC_Address
        {
            get;
            set;
        }
        public string HostName
        {
            get;
            set;
        }
        public string Index
        {
            get;
            set;
        }
        /// <summary>
        /// The auto-property setter accepts any array, including one of another length or null, and
        /// replaces the whole array. The eight-slot layout holds only while callers write into
        /// existing slots.
        /// </summary>
        public string[] Description
        {
            get;
            set;
        }
        public string[] Voltage
        {
            get;
            set;
        }
        public string[] Current
        {
            get;
            set;
        }
        public string[] Power
        {
            get;
            set;
        }
        public string[] PowerReady
        {
            get;
            set;
        }
        public string[] ControlInput
        {
            get;
            set;
        }
        public string[] FAIState
        {
            get;
            set;
        }
        public string[] Status
        {
            get;
            set;
        }
        public string[] CtlInputType
        {
            get;
            set;
        }
        public string[] OutputLoadType
        {
            get;
            set;
        }
        public string[] UnlockOnFAIActivation
        {
            get;
            set;
        }
        public string[] UnlockOnAcLoss
        {
            get;
            set;
        }
        public string[] EmailAlertOnFault
        {
            get;
            set;
        }



        /// <summary>
        /// Per-channel limit values, one slot per channel. They sit alongside the device-wide
        /// percent values below.
        /// </summary>
        public string[] VoltageLowerLimit
        {
            get;
            set;
        }
        public string[] VoltageUpperLimit
        {
            get;
            set;
        }
        public string[] CurrentLowerLimit
        {
            get;
            set;
        }
        public string[] CurrentUpperLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Per-channel Enable and Reset slots. The single AllChannelEnable and AllChannelReset
        /// strings further down are separate fields, and nothing here keeps the two forms in step.
        /// </summary>
        public string[] Enable
        {
            get;
            set;
        }
        public string[] Reset
        {
            get;
            set;
        }
        /// <summary>
        /// Version is also left unassigned by the constructor and starts as null.
        /// </summary>
        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the arrays, these percent values are single strings, one for the whole device
        /// rather than one per channel. The constructor sets them to empty strings.
        /// </summary>
        public string VoltageLowerLimitPercent
        {
            get;
            set;
        }
        public string VoltageUpperLimitPercent
        {
            get;
            set;
        }
        public string CurrentLowerLimitPercent
        {
            get;
            set;
        }
        public string CurrentUpperLimitPercent
        {
            get;
            set;
        }
        public string Measurement
        {
            get;
            set;
        }
        public string AllChannelEnable
        {
            get;
            set;
        }
        public string AllChannelReset
        {
            get;
            set;
        }

        /// <summary>
        /// Creates 19 arrays of length 8, then fills every slot with an empty string. The loop runs
        /// for i = 0 through 7, eight passes, each writing 19 slots, so 152 slots are set in all.
        /// Valid channel indexes are 0 to 7; Voltage[8] throws IndexOutOfRangeException.
        /// </summary>
        public M8Data()
        {
            Description = new string[8];
            Voltage = new string[8];
            Current = new string[8];
            Power = new string[8];
            PowerReady = new string[8];
            ControlInput = new string[8];
            FAIState = new string[8];
            Status = new string[8];
            CtlInputType = new string[8];
            OutputLoadType = new string[8];
            UnlockOnFAIActivation = new string[8];
            UnlockOnAcLoss = new string[8];
            EmailAlertOnFault = new string[8];
            VoltageLowerLimit = new string[8];
            VoltageUpperLimit = new string[8];
            CurrentLowerLimit = new string[8];
            CurrentUpperLimit = new string[8];
            Enable = new string[8];
            Reset = new string[8];
            // The bound 8 matches the array sizes above. If one is changed without the other, the
            // loop either throws IndexOutOfRangeException or leaves trailing slots null.
            for (int i = 0; i < 8; i++)
            {
                Description[i] = "";
                Voltage[i] = "";
                Current[i] = "";
                Power[i] = "";
                PowerReady[i] = "";
                ControlInput[i] = "";
                FAIState[i] = "";
                Status[i] = "";
                CtlInputType[i] = "";
                OutputLoadType[i] = "";
                UnlockOnFAIActivation[i] = "";
                UnlockOnAcLoss[i] = "";
                EmailAlertOnFault[i] = "";
                VoltageLowerLimit[i] = "";
                VoltageUpperLimit[i] = "";
                CurrentLowerLimit[i] = "";
                CurrentUpperLimit[i] = "";
                Enable[i] = "";
                Reset[i] = "";
            }

            VoltageLowerLimitPercent = "";
            VoltageUpperLimitPercent = "";
            CurrentLowerLimitPercent = "";
            CurrentUpperLimitPercent = "";
            Measurement = "";
            AllChannelEnable = "";
            AllChannelReset = "";
        }
    }
    /// <summary>
    /// Pairs an IP string with two integer counts. The counts are real ints that start at 0, so
    /// they can be used in arithmetic without parsing.
    /// </summary>
    public class NetLinkConnect
    {
        public string NetLinkIP
        {
            get;
            set;
        }
        public int FPXCount
        {
            get;
            set;
        }
        public int M8XCount
        {
            get;
            set;
        }
        public NetLinkConnect()
        {
            NetLinkIP = "";
            FPXCount = 0;
            M8XCount = 0;
        }
    }
    /// <summary>
    /// One status snapshot identified by MAC_Address, HostName and SiteID, with temperature,
    /// sensor, ADC, control and service fields, all as text. The constructor sets all of them to
    /// empty strings.
    /// </summary>
    public class NetLinkData
    {
        public string MAC_Address
        {
            get;
            set;
        }
        public string HostName
        {
            get;
            set;
        }
        public string Time
        {
            get;
            set;
        }
        public string SiteID
        {
            get;
            set;
        }

        public string CabinetInternalTemperature
        {
            get;
            set;
        }
        /// <summary>
        /// The four sensor readings are separate properties rather than an array, so code that
        /// handles them in a loop must name each one.
        /// </summary>
        public string CurrentSense1
        {
            get;
            set;
        }
        public string CurrentSense2
        {
            get;
            set;
        }
        public string CurrentSense3
        {
            get;
            set;
        }
        public string CurrentSense4
        {
            get;
            set;
        }
        public string ExternalTemperature
        {
            get;
            set;
        }


        /// <summary>
        /// ADC readings are kept as raw text. Any scaling into physical units happens outside this
        /// class.
        /// </summary>
        public string ADC1Reading
        {
            get;
            set;
        }
        public string ADC2Reading
        {
            get;
            set;
        }



        public string Event1
        {
            get;
            set;
        }
        public string CNTRL1
        {
            get;
            set;
        }
        public string CNTRL2
        {
            get;
            set;
        }



        public string DeviceDetectCnt
        {
            get;
            set;
        }
        public string NextServicedue
        {
            get;
            set;
        }
        public string Status
        {
            get;
            set;
        }
        public string Version
        {
            get;
            set;
        }

        public NetLinkData()
        {
            MAC_Address = "";
            HostName = "";
            Time = "";
            SiteID = "";
            CabinetInternalTemperature = "";
            CurrentSense1 = "";
            CurrentSense2 = "";
            CurrentSense3 = "";
            CurrentSense4 = "";
            ExternalTemperature = "";
            ADC1Reading = "";
            ADC2Reading = "";
            Event1 = "";
            CNTRL1 = "";
            CNTRL2 = "";
            DeviceDetectCnt = "";
            NextServicedue = "";
            Status = "";
            Version = "";
        }

    }
    /// <summary>
    /// Connection and configuration record for an entity: address, names, credentials, HTTPS and
    /// SNMP ports, and database settings. Every field is a string that the constructor sets to
    /// empty.
    /// </summary>
    public class NLList
    {
        public string EntityGuid
        {
            get;
            set;
        }
        public string EntityName
        {
            get;
            set;
        }
        public string EntityDesc
        {
            get;
            set;
        }
        public string EntityReserve1
        {
            get;
            set;
        }
        public string EntityReserve2
        {
            get;
            set;
        }
        public string IP
        {
            get;
            set;
        }
        public string V3Name
        {
            get;
            set;
        }
        public string V3Password
        {
            get;
            set;
        }
        public string V3PasswordAES
        {
            get;
            set;
        }
        public string SiteID
        {
            get;
            set;
        }
        public string UserName
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }
        public string PasswordAES
        {
            get;
            set;
        }
        /// <summary>
        /// Ports are strings. Converting the default empty string to a number fails, so a caller
        /// that opens a connection must parse the port and decide what an empty value means.
        /// </summary>
        public string HttpsPort
        {
            get;
            set;
        }
        public string HostName
        {
            get;
            set;
        }
        /// <summary>
        /// Type is free text. No set of allowed values is enforced, so any comparison against
        /// expected type names is up to the caller.
        /// </summary>
        public string Type
        {
            get;
            set;
        }
        /// <summary>
        /// These six database settings repeat the same names used in SNMPSettings. The two classes
        /// are independent, so copying values between them is done by hand.
        /// </summary>
        public string SQLAccount
        {
            get;
            set;
        }
        public string SQLPassword
        {
            get;
            set;
        }
        public string SQLDatabase
        {
            get;
            set;
        }
        public string SQLPath
        {
            get;
            set;
        }
        public string SQLServer
        {
            get;
            set;
        }
        public string SQLAuthentication
        {
            get;
            set;
        }

        public string SNMPPort
        {
            get;
            set;
        }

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
    /// One parameter row with Index, Parameter, Value and Desc, all strings. Index is text, so
    /// sorting rows by it puts "10" before "2".
    /// </summary>
    public class ParameterData
    {
        public string Index
        {
            get;
            set;
        }
        public string Parameter
        {
            get;
            set;
        }    
        public string Value
        {
            get;
            set;
        }
        public string Desc
        {
            get;
            set;
        }
        public ParameterData()
        {
            Index = "";
            Parameter = "";
            Value = "";
            Desc = "";
        }
    }
    /// <summary>
    /// Settings record for one entity with SNMP credentials and community strings, device type,
    /// database settings and ports. All fields start as empty strings except OptionVersion, which
    /// starts at 0.
    /// </summary>
    public class SNMPSettings
    {
        public string EntityGuid
        {
            get;
            set;
        }
        public string HostName
        {
            get;
            set;
        }
        public string UseName
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }
        public string PasswordMD5
        {
            get;
            set;
        }
        public string PasswordDES
        {
            get;
            set;
        }
        public string ReadCommunity
        {
            get;
            set;
        }
        public string WriteCommunity
        {
            get;
            set;
        }
        public string DeviceType
        {
            get;
            set;
        }
        /// <summary>
        /// OptionVersion is the only int in this class. Its default of 0 is indistinguishable from
        /// an explicit 0 set by a caller.
        /// </summary>
        public int OptionVersion
        {
            get;
            set;
        }
        public string SQLAccount
        {
            get;
            set;
        }
        public string SQLPassword
        {
            get;
            set;
        }
        public string SQLDatabase
        {
            get;
            set;
        }
        public string SQLPath
        {
            get;
            set;
        }
        public string SQLServer
        {
            get;
            set;
        }
        public string SQLAuthentication
        {
            get;
            set;
        }
        /// <summary>
        /// SNMPPort and HTTPSPort are strings, like the port fields in NLList, and need parsing
        /// before use as numbers.
        /// </summary>
        public string SNMPPort
        {
            get;
            set;
        }
        public string HTTPSPort
        {
            get;
            set;
        }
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
    /// Three independent flags for receiving on v1, v2c and v3, all false by default, plus a port
    /// string. Nothing here stops all three from being on or all off. The constructor is private,
    /// so new is only callable from inside this class.
    /// </summary>
    internal class SNMPTrapReceiveSettings
    {
        public string EntityGuid
        {
            get;
            set;
        }
        public bool EnableV1
        {
            get;
            set;
        }
        public bool EnableV2c
        {
            get;
            set;
        }
        public bool EnableV3
        {
            get;
            set;
        }
        public string Port
        {
            get;
            set;
        }
        /// <summary>
        /// When run, it sets all flags to false and strings to empty, so a fresh instance enables
        /// no version and has no port.
        /// </summary>
        private SNMPTrapReceiveSettings()
        {
            EntityGuid = "";
            EnableV1 = false;
            EnableV2c = false;
            EnableV3 = false;
            Port = "";
        }
    }
    /// <summary>
    /// Holds one flag per entity, off by default. Its constructor is private, so instances cannot
    /// be created with new from outside the class.
    /// </summary>
    internal class SNMPTrapToEvent
    {
        public string EntityGuid
        {
            get;
            set;
        }
        public bool EnableEvent
        {
            get;
            set;
        }
        private SNMPTrapToEvent()
        {
            EntityGuid = "";
            EnableEvent = false;
        }
    }
    /// <summary>
    /// Receiver credentials for one entity: a user name and two password strings, all starting
    /// empty. The constructor is private, as in the other trap types here.
    /// </summary>
    internal class SNMPTrapv3Receiver
    {
        public string EntityGuid
        {
            get;
            set;
        }
        public string UseName
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }
        public string PasswordAES
        {
            get;
            set;
        }
        private SNMPTrapv3Receiver()
        {
            EntityGuid = "";
            UseName = "";
            Password = "";
            PasswordAES = "";
        }
    }
}
