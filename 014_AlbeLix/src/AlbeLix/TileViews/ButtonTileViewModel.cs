using AlbeLix.TileViews;
using static ACECommon.CustomCamera;
using Lantedor.Sdk;
using Lantedor.Sdk.Diagnostics.Logging.Core;
using Lantedor.Sdk.Entities.CustomEvents;
using Lantedor.Sdk.Events;
using Lantedor.Sdk.Workspace;
using Lantedor.Sdk.Workspace.Components;
using Lantedor.Sdk.Workspace.Pages;
using Lantedor.Sdk.Workspace.Pages.Contents;
using Lantedor.Sdk.Workspace.Components.TileView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using Lantedor.Sdk.Entities;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using SnmpSharpNet;
using System.Globalization;
using ValroRo;

namespace AlbeLix.TileViews
{
    public sealed partial class ButtonTileViewModel : TileView
    {
        // ------------------- Static Attributes -------------------

        //ParameterData
        public List<ParameterData>[] gArrayMCUDataList = new List<ParameterData>[512];         //MCU Description, maxmum number=512
        /// <summary>
        /// First index is the device slot (0 to 23) and second the netlink slot (0 to 511), the
        /// order Init_List uses when it fills the array; every element is null until Init_List
        /// runs.
        /// </summary>
        public List<ParameterData>[,] gArrayDevXDataList = new List<ParameterData>[24, 512];   //Device Description, maxmum netlink number=512, maxmum device number=24
        /// <summary>
        /// Per-netlink counterpart of gArrayMCUDataList for settable rows; like the other slot
        /// arrays, its 512 elements stay null until Init_List allocates them.
        /// </summary>
        public List<ParameterData>[] gArrayMCUSetList = new List<ParameterData>[512];          //MCU Description, maxmum number=512
        /// <summary>
        /// Same [device, netlink] layout as gArrayDevXDataList, holding settable rows instead of
        /// readings.
        /// </summary>
        public List<ParameterData>[,] gArrayDevXSetList = new List<ParameterData>[24, 512];    //Device Description, maxmum netlink number=512, maxmum device number=24

        /// <summary>
        /// Single row list for the netlink now on display; Init_List replaces it with a fresh empty
        /// list, so any reference taken before that call keeps the old rows.
        /// </summary>
        public List<ParameterData> gMCUDataList = new List<ParameterData>();                   //MCU Description for page display, maxmum number=512 (Because using same datagrid source, make global variable for simple code edit ex:gDataDisplayIP)
        /// <summary>
        /// One row list per device slot (24 slots) for the displayed netlink; the elements are null
        /// until Init_List allocates them.
        /// </summary>
        public List<ParameterData>[] gDevXDataList = new List<ParameterData>[24];              //Device Description for page display, maxmum netlink number=512, maxmum device number=24(Because using same datagrid source, make global variable for simple code edit ex:gDataDisplayIP)
        /// <summary>
        /// Rows the settings page edits for the netlink unit itself; UpdateSet_FromIP rebuilds this
        /// list through Park_NetLinkSet.
        /// </summary>
        public List<ParameterData> gMCUSetList = new List<ParameterData>();                    //MCU Description for page display, maxmum number=512 (Because using same datagrid source, make global variable for simple code edit ex:gDataDisplayIP)
        /// <summary>
        /// Settable rows per device slot; UpdateSet_FromIP fills the first FPXCount slots with
        /// Park_FPSet rows and the next M8XCount slots with Park_M8Set rows, stopping at slot 23.
        /// </summary>
        public List<ParameterData>[] gDevXSetList = new List<ParameterData>[24];               //Device Description for page display, maxmum netlink number=512, maxmum device number=24(Because using same datagrid source, make global variable for simple code edit ex:gDataDisplayIP)
        /// <summary>
        /// Each slot holds one netlink's address text and device counts; Park_DeviceCount writes
        /// FPXCount and M8XCount, and UpdateSet_FromIP finds a slot by comparing NetLinkIP with
        /// "host:port". Slots are null until Init_List runs.
        /// </summary>
        public NetLinkConnect[] gNetLinkConnectList = new NetLinkConnect[512];                 //Device FPxCount, M8xCount

        /// <summary>
        /// Static, so every tile instance shares one copy; GetSNMPReceiveSetting replaces it from
        /// JSON section 1 and copies its last element into the gEnable flags and gTrapPort.
        /// </summary>
        private static List<SNMPTrapReceiveSettings> gSNMPTrapReceiveSettingsList = new List<SNMPTrapReceiveSettings>();
        /// <summary>
        /// Trap v3 users from JSON section 2; AddPeer turns each into a USMPeer when the listener
        /// thread starts, so edits here reach the listener only after it is restarted.
        /// </summary>
        private static List<SNMPTrapv3Receiver> gSNMPTrapv3ReceiverList = new List<SNMPTrapv3Receiver>();
        /// <summary>
        /// Rows from JSON section 3 pairing an entity guid text with an event flag;
        /// GetSNMPReceiveSetting reads the row that matches the current tile's guid.
        /// </summary>
        private static List<SNMPTrapToEvent> gSNMPTrapToEventList = new List<SNMPTrapToEvent>();
        /// <summary>
        /// One row per entity guid, added by UpdateEntiyList without duplicates; btnMonitorClick
        /// sets Monitoring, GetSNMPReceiveSetting sets EnableEvent, and AddEventMsg writes events
        /// only for rows with both set.
        /// </summary>
        private static List<EntityList> gEntityList = new List<EntityList>();
        /// <summary>
        /// Event records appended by AddEventMsg on the trap listener thread, one record per
        /// enabled and monitoring entity for each accepted trap.
        /// </summary>
        public static List<EntityEvent> gEntityEventList = new List<EntityEvent>();

        /// <summary>
        /// Diagnostic text from SNMP get and set requests, not from traps: get_SNMP_V1_2C_3_data
        /// clears it at its start, while set_SNMP_V1_2C_3_data only appends, so the text of several
        /// sets after one get piles up here.
        /// </summary>
        public static string gTrapMessage = "";
        public static string gNlListStringIndex = "";          //TORRINOREntitySettingss.cs (for Trap setting-nlListString )
        /// <summary>
        /// Holds the same marker text that GetSNMPReceiveSetting and GetSNMPSettingList pass to
        /// Split as a literal; those methods don't read this field, so a change to the marker has
        /// to be made in each place.
        /// </summary>
        public static string gTORRINOREntitySettingsSplitIndex = "TORRINOREntitySettingsSplitIndex";          //TORRINOREntitySettingss.cs (for Trap setting-nlListString )

        public static string gV3UsenameInput = "";             //V3 username
        public static string gV3PasswordInput = "";            //V3 password
        public static bool gV3AddFlag = false;

        /// <summary>
        /// Raw JSON of section 1; it is assigned only when the split yields at least two sections,
        /// so a shorter blob leaves the previous text, and therefore the previous settings, in
        /// place.
        /// </summary>
        public static string gSNMPTrapRecieveSettingsString = "";
        /// <summary>
        /// Raw JSON of section 2, kept from the last blob that had at least three sections.
        /// </summary>
        public static string gSNMPTrapv3ReceiverString = "";
        /// <summary>
        /// Raw JSON of section 3, kept from the last blob that had at least four sections.
        /// </summary>
        public static string gSNMPTrapToEventString = "";
        /// <summary>
        /// Raw text of section 4, kept from the last blob that had at least five sections.
        /// </summary>
        public static string gSQLServerSettingsString = "";

        /// <summary>
        /// These three flags decide which trap versions ListenTrapServer decodes; a packet of a
        /// disabled version is received and then dropped without an event. All start false, so no
        /// trap is accepted until GetSNMPReceiveSetting loads settings that enable one.
        /// </summary>
        public static bool gEnableV1 = false;
        public static bool gEnableV2c = false;
        public static bool gEnableV3 = false;
        /// <summary>
        /// Port as text, starting at the standard SNMP trap port; ListenTrapServer converts it once
        /// when it binds, so a new value takes effect only when the listener thread is started
        /// again.
        /// </summary>
        public static string gTrapPort = "162";
        /// <summary>
        /// Event flag of the current tile's entity as last loaded; UpdateEntiyList copies it into a
        /// new gEntityList row and GetSNMPReceiveSetting pushes it into an existing one.
        /// </summary>
        public static bool gEnableEvent = false;                //for current entity if enable event record to Lantedor

        // ------------------- Non-Static Variables -------------------

        public ObservableCollection<Lantedor.Sdk.Events.Event> EventsReceivedItems { get; }

        /// <summary>
        /// Created once in the constructor with this model and handed out by View.
        /// </summary>
        private readonly ButtonTileViewView m_View;
        private Workspace m_workspace;
        /// <summary>
        /// Null until the host first calls Update; GetIPGuid and FireCustomEvent check for that and
        /// return early, while GetSubGuid does not check.
        /// </summary>
        private TilePluginContext m_context;
        /// <summary>
        /// Cached by GetIPGuid and GetSubGuid and read by GetJson; until one of them runs it is
        /// Guid.Empty, and GetJson then looks up that id.
        /// </summary>
        private Guid m_customEntityGuid;

        public override UIElement View
        {
            get { return m_View; }
        }

        //SNMP
        public bool gDataDisplayRefreshFlag = false;           //Current entity Monitoring Page, data refresh flag=true, will refresh page data
        /// <summary>
        /// Created once per instance by StartScanSNMPDate and kept afterward, even if its loop
        /// exits, so a second call does not start another scan.
        /// </summary>
        public Thread gScanSNMPDataThread = null;              //Scan netlink data
        public int gSetDataDisplayIPIndex = -1;                //if -1 cannot display
        /// <summary>
        /// Host and HTTPS port in the form "host:port", the same text the scan loop builds from
        /// each setting before comparing.
        /// </summary>
        public string gDataDisplayIP = "";
        public string gSetDisplayIP = "";
        /// <summary>
        /// Polling targets for this tile's entity, rebuilt by GetSNMPSettingList and read by index
        /// on the scan thread; GetSNMPSetting_FromIP searches it as well.
        /// </summary>
        public List<SNMPSettings> gSNMPSettingList = new List<SNMPSettings>();

        //Port162 Trap receive
        public static List<USMPeer> _usmPeers = new List<USMPeer>();
        /// <summary>
        /// Text of the trap being decoded; ListenTrapServer clears it before decoding and again at
        /// the end of every receive pass, and StartListenTrap clears it on restart.
        /// </summary>
        public static string strReceiveMsg = "";
        /// <summary>
        /// Static, so one listener thread and one bound UDP port serve every tile instance;
        /// StartListenTrap and StopListenTrap both act on it.
        /// </summary>
        public static Thread listenThread = null;
        /// <summary>
        /// Change counter raised by StartListenTrap, StopListenTrap and every AddEventMsg call,
        /// whether or not an event was added.
        /// </summary>
        public static int gUpdateEventCnt = 0;
        /// <summary>
        /// Running total of EntityEvent records added by AddEventMsg; a single trap can add
        /// several.
        /// </summary>
        public static int gEventCntTotal = 0;

        //logging
        public Logger m_logger;

        /// <summary>
        /// Set by GetMonitor from the workspace's active page; null when that page is not a
        /// MonitorPage.
        /// </summary>
        public static MonitorPage m_MonitoringPage;

        /// <summary>
        /// Creates the logger and the event collection inside a try, so a failure there shows a
        /// message box and leaves EventsReceivedItems null, while the workspace, view and placement
        /// are still set up below.
        /// </summary>
        public ButtonTileViewModel(Workspace workspace)
        {
            //Logging
            try
            {
                m_logger = Logger.CreateInstanceLogger(this);
                // Startup note written at error level, the level this class uses for all of its
                // log output.
                m_logger.TraceError("Netlink Monitor start");
                EventsReceivedItems = new ObservableCollection<Event>();
            }
            catch (Exception eLog)
            {
                MessageBox.Show("TORRINOR Error:" + eLog.ToString());
            }
            m_workspace = workspace;
            // The view receives this model so it can call back into the public methods here.
            m_View = new ButtonTileViewView(this);
            Placement = Placement.Top;
        }

        /// <summary>
        /// Host callback; stores the context that the guid and event methods read, then forwards it
        /// to the view.
        /// </summary>
        public override void Update(TilePluginContext context)
        {
            m_context = context;
            m_View.Update(context);
        }

        /// <summary>
        /// Update Tile View Information: For check page monitor flag
        /// </summary>
        public string GetMonitor()
        {
            try
            {
                // The as cast gives null when the active page is of another type, and reading
                // IsMonitoring then throws; the catch returns the exception text, so callers get
                // "True", "False" or an error text.
                m_MonitoringPage = m_workspace.DefaultMonitor.ActivePage as MonitorPage;
                return m_MonitoringPage.IsMonitoring.ToString();
            }
            catch (Exception eLog)
            {
                return eLog.ToString();
            }
        }
        /// <summary>
        /// GetIPGuid:  Get current custom entity guid
        /// </summary>
        public string GetIPGuid()
        {
            // Before the first Update there is no tile state to read, so callers get null instead
            // of a guid text.
            if (m_context == null)
            {
                return null;
            }
            // The tile content must be an EntityContentGroup; another type throws
            // InvalidCastException to the caller. The id is cached for GetJson.
            m_customEntityGuid = ((EntityContentGroup)m_context.TileState.Content).EntityId;
            // Default Guid text, lowercase with hyphens; JSON rows and gEntityList rows are
            // compared with this text through string CompareTo, so guids stored in another case or
            // format won't match.
            return m_customEntityGuid.ToString();
        }
        /// <summary>
        /// UpdateEntiyList:  For creaty custom entity to Lantedor Monitoring Page
        /// </summary>
        public void UpdateEntiyList()
        {
            try
            {
                // Stays true unless a row with the same guid text already exists, so repeated
                // calls add at most one row per entity.
                bool tAddFlag = true;
                EntityList tData = new EntityList();

                tData.EntityGuid = GetIPGuid();
                // Takes whatever gEnableEvent holds now; since the field is static, if
                // GetSNMPReceiveSetting has not yet run for this entity it may hold the default or
                // another entity's value.
                tData.EnableEvent = gEnableEvent;
                for (int i = 0; i < gEntityList.Count; i++)
                {
                    if (gEntityList[i].EntityGuid.CompareTo(tData.EntityGuid) == 0)
                    {
                        tAddFlag = false;
                    }
                }
                // Rows are only added here; an existing row keeps its EnableEvent and Monitoring
                // values.
                if (tAddFlag == true)
                {
                    gEntityList.Add(tData);
                }
            }
            catch (Exception eLog)
            {
                // Failures are logged and swallowed, so the caller can't tell whether the row was
                // added.
                m_logger.TraceError(eLog.ToString());
            }

        }

        /// <summary>
        /// Same lookup as GetIPGuid but returns the Guid itself and skips the null check, so
        /// calling it before Update throws NullReferenceException.
        /// </summary>
        public Guid GetSubGuid()
        {
            m_customEntityGuid = ((EntityContentGroup)m_context.TileState.Content).EntityId;
            return m_customEntityGuid;
        }

        /// <summary>
        /// GetJson: Get the json information which you put in the box
        /// </summary>
        /// <returns>Json string</returns>
        public string GetJson()
        {
            // Uses the guid cached by GetIPGuid or GetSubGuid; the as cast yields null when the
            // entity is missing or is not a CustomEntity, and both cases return an empty string.
            CustomEntity entity = m_workspace.Sdk.GetEntity(m_customEntityGuid) as CustomEntity;

            string jsonString = "";

            if (entity == null)
            {
                return jsonString;
            }
            try
            {
                // The settings blob is stored as text in the entity's Xml property;
                // GetSNMPReceiveSetting and GetSNMPSettingList split this text into sections.
                if (entity.Xml != null)
                {
                    jsonString = entity.Xml.ToString();
                }
            }
            catch (Exception eLog)
            {
                // On error the text stays empty, which the callers treat like a blob with one
                // empty section.
                m_logger.TraceError(eLog.ToString());
            }

            return jsonString;
        }

        public void SetJson(string gString)
        {
            return;
        }

        /// <summary>
        /// Raise the event to Lantedor System
        /// </summary>
        /// <param name="Msg">Custom event description</param>
        public void FireCustomEvent(string Msg)
        {
            // Without a tile context there is no entity to name as the event source, so the call
            // does nothing.
            if (m_context == null)
            {
                return;
            }
            Guid customEventSourceId = ((EntityContentGroup)m_context.TileState.Content).EntityId;
            // The system configuration entity holds the list of registered custom events.
            var systemConfiguration = m_workspace.Sdk.GetEntity(SystemConfiguration.SystemConfigurationGuid) as SystemConfiguration;
            var customEventSource = m_workspace.Sdk.GetEntity(customEventSourceId);
            // Matches by exact, case-sensitive name and takes the first match.
            var customEvent = systemConfiguration.CustomEventService.CustomEvents.FirstOrDefault(ce =>
    ce.Name.Equals(CustomEventNames.CustomCameraAlert));
            // The event has to be registered in system configuration beforehand; otherwise the
            // user sees a message and no event is raised.
            if (customEvent == null)
            {
                MessageBox.Show("The CustomEvent with Name " + CustomEventNames.CustomCameraAlert +
                                " has not yet been registered in System Configurations", "Raise CustomEvent");

                return;
            }
            // The event is built with the tile's entity as its source, then given the registered
            // event's id and the caller's text before RaiseEvent sends it.
            var evt = m_workspace.Sdk.ActionManager.BuildEvent(EventType.CustomEvent, customEventSource.Guid) as CustomEventInstance;
            evt.Id = new CustomEventId(customEvent.Id);
            evt.Message = Msg;
            m_workspace.Sdk.ActionManager.RaiseEvent(evt);
            return;
        }

        /// <summary>
        /// Reports the listener thread state as text for display.
        /// </summary>
        public string GetThreadState()
        {
            // Returned while no listener thread has been created yet.
            string tState = "Initial !";
            if (listenThread != null)
            {
                try
                {
                    // ThreadState is a flags enum, so the text can name several flags at once;
                    // e.g. a replacement thread still waiting in Join shows WaitSleepJoin.
                    tState = listenThread.ThreadState.ToString();
                }
                catch (Exception eLog)
                {
                    tState = eLog.ToString();
                }
            }
            return tState;
        }

        public void StartScanSNMPDate()
        {
            try
            {
                // Starts at most one scan thread per instance; later calls find the field set and
                // return.
                if (gScanSNMPDataThread == null)
                {
                    gScanSNMPDataThread = new Thread(ScanSNMPDateServer);
                    // Background, so the endless scan loop does not keep the process alive at
                    // shutdown.
                    gScanSNMPDataThread.IsBackground = true;
                    gScanSNMPDataThread.Start();
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }
        /// <summary>
        /// Process SNMP Receive
        /// </summary>
        public void StartListenTrap()
        {
            try
            {
                // The first call creates and starts the listener. Later calls restart it only from
                // Unstarted or once it has ended or is ending; any other state shows a message.
                if (listenThread == null)
                {
                    // Not marked background, unlike the scan thread, so the listener runs as a
                    // foreground thread.
                    listenThread = new Thread(ListenTrapServer);
                    listenThread.Start();
                }
                else
                {
                    // Running means a listener is active, and the call then only raises the
                    // counter; a state such as WaitSleepJoin, e.g. a replacement thread still
                    // joining the old one, is neither Unstarted nor ended and reaches the error
                    // message below.
                    if (listenThread.ThreadState != ThreadState.Running)
                    {
                        if (listenThread.ThreadState == ThreadState.Unstarted)
                        {
                            strReceiveMsg = "";
                            listenThread.Start();
                        }
                        else if ((listenThread.ThreadState & (ThreadState.Aborted | ThreadState.Stopped | ThreadState.AbortRequested)) != 0)
                        {
                            strReceiveMsg = "";
                            // An ended thread cannot be restarted, so a new one is made. It waits
                            // for the old one to finish, and so to close its socket, before it
                            // listens. The one second pause gives the old socket time to be freed.
                            Thread previousThread = listenThread;
                            // The lambda captures previousThread, so the new thread keeps a
                            // reference to the old one until Join returns.
                            listenThread = new Thread(() => { previousThread.Join(); ListenTrapServer(); });
                            // The pause runs on the calling thread, which is blocked for that
                            // second before the new listener starts.
                            Thread.Sleep(1000);
                            listenThread.Start();
                        }
                        else
                        {
                            MessageBox.Show("Start Trap Listen Error, 0x0001");
                        }
                    }
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
            // Counted on every call, even when nothing was started or the error message was shown.
            gUpdateEventCnt += 1;
        }
        /// <summary>
        /// Process SNMP receive: Abort listen thread
        /// </summary>
        public void StopListenTrap()
        {
            try
            {
                // After Abort the thread reports AbortRequested and then Aborted or Stopped,
                // states that StartListenTrap's restart branch accepts. A thread blocked inside
                // ReceiveFrom may not see the abort until that call returns, which the 60 second
                // receive timeout bounds.
                if (listenThread != null)
                {
                    // Thread.Abort ends the loop; the listener closes its socket as it ends.
                    listenThread.Abort();
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
            // Counted even when there was no listener to stop.
            gUpdateEventCnt += 1;
        }

        /// <summary>
        /// Process SNMP receive: Get All Netlink receive setting,trapv3 username password,Receive from host to event
        /// </summary>
        public void GetSNMPReceiveSetting()
        {
            try
            {
                // Fetched first, so both the guid text used for matching and the cached guid that
                // GetJson reads are current.
                string tEntityGuid = GetIPGuid();

                string nlListString = GetJson();
                // Section order in the blob: 0 netlink list, 1 receive settings, 2 v3 users, 3
                // trap-to-event rows, 4 SQL server settings. StringSplitOptions.None keeps empty
                // sections, and a blob with no marker gives one section, so only section 0 is
                // updated.
                string[] nlList = nlListString.Split(new string[] { "TORRINOREntitySettingsSplitIndex" }, StringSplitOptions.None);

                // Each section is taken only if the split reaches it; e.g. a blob with two markers
                // gives three parts, so sections 3 and 4 keep their earlier strings.
                if (nlList.Count() >= 5)
                {
                    gSQLServerSettingsString = nlList[4];
                }

                if (nlList.Count() >= 4)
                {
                    gSNMPTrapToEventString = nlList[3];
                }

                if (nlList.Count() >= 3)
                {
                    gSNMPTrapv3ReceiverString = nlList[2];
                }

                if (nlList.Count() >= 2)
                {
                    gSNMPTrapRecieveSettingsString = nlList[1];
                }

                if (nlList.Count() >= 1)
                {
                    nlListString = nlList[0];
                }

                // Length over 3 skips empty text and an empty JSON array "[]" (length 2); in both
                // cases the previous list and flags stay as they were.
                if (gSNMPTrapRecieveSettingsString.Length > 3)
                {
                    // Clear empties the old list object; the deserializer then supplies a new list
                    // that replaces the reference.
                    gSNMPTrapReceiveSettingsList.Clear();
                    gSNMPTrapReceiveSettingsList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SNMPTrapReceiveSettings>>(gSNMPTrapRecieveSettingsString);
                    // Each element overwrites the flags and port, so the last element wins; e.g.
                    // two rows with ports "162" and "1162" leave gTrapPort at "1162".
                    for (int i = 0; i < gSNMPTrapReceiveSettingsList.Count; i++)
                    {
                        gEnableV1 = gSNMPTrapReceiveSettingsList[i].EnableV1;
                        gEnableV2c = gSNMPTrapReceiveSettingsList[i].EnableV2c;
                        gEnableV3 = gSNMPTrapReceiveSettingsList[i].EnableV3;
                        gTrapPort = gSNMPTrapReceiveSettingsList[i].Port;
                    }
                }
                // The new users reach the listener only through AddPeer, which runs when
                // ListenTrapServer starts.
                if (gSNMPTrapv3ReceiverString.Length > 3)
                {
                    gSNMPTrapv3ReceiverList.Clear();
                    gSNMPTrapv3ReceiverList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SNMPTrapv3Receiver>>(gSNMPTrapv3ReceiverString);
                }
                if (gSNMPTrapToEventString.Length > 3)
                {
                    gSNMPTrapToEventList.Clear();
                    gSNMPTrapToEventList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SNMPTrapToEvent>>(gSNMPTrapToEventString);
                    // The last row whose guid matches this tile's entity sets gEnableEvent; with
                    // no match the flag keeps its previous value.
                    for (int i = 0; i < gSNMPTrapToEventList.Count; i++)
                    {
                        if (gSNMPTrapToEventList[i].EntityGuid.CompareTo(tEntityGuid) == 0)
                        {
                            gEnableEvent = gSNMPTrapToEventList[i].EnableEvent;
                        }
                    }
                    // Copies the flag into this entity's gEntityList row, which AddEventMsg reads;
                    // if UpdateEntiyList has not added that row yet, nothing changes here.
                    for (int i = 0; i < gEntityList.Count; i++)
                    {
                        if (gEntityList[i].EntityGuid.CompareTo(tEntityGuid) == 0)
                        {
                            gEntityList[i].EnableEvent = gEnableEvent;
                        }
                    }
                }
            }
            catch (Exception eLog)
            {
                // Any error, including malformed JSON, is logged; lists already replaced before
                // the error keep their new content.
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Process SNMP receive: Get SNMP SQL setting (for device monitoring)
        /// </summary>
        public void GetSNMPSettingList()
        {
            try
            {
                // Cleared up front, so a failed load leaves no targets and the scan loop polls
                // nothing.
                gSNMPSettingList.Clear();
                string tEntityGuid = GetIPGuid();
                string nlListString = GetJson();
                // Only section 0, the netlink list, is used here; it can hold rows for many
                // entities.
                string[] nlList = nlListString.Split(new string[] { "TORRINOREntitySettingsSplitIndex" }, StringSplitOptions.None);

                if (nlList.Count() >= 1)
                {
                    nlListString = nlList[0];
                }

                // Same length test as the other sections: "[]" or empty text adds no targets.
                if (nlListString.Length > 3)
                {
                    List<NLList> tlnList = new List<NLList>();
                    tlnList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NLList>>(nlListString);

                    for (int i = 0; i < tlnList.Count; i++)
                    {
                        // Only rows for this tile's entity become polling targets; several rows
                        // with the same guid each add a target, with no duplicate check.
                        if (tlnList[i].EntityGuid.CompareTo(tEntityGuid) == 0)
                        {
                            SNMPSettings tsnmp = new SNMPSettings();
                            tsnmp.EntityGuid = tlnList[i].EntityGuid;
                            tsnmp.HostName = tlnList[i].HostName;
                            // The single V3 password fills Password, PasswordDES and PasswordMD5,
                            // so v3 requests use it for both the MD5 authentication and the DES
                            // privacy secret.
                            tsnmp.UseName = tlnList[i].V3Name;
                            tsnmp.Password = tlnList[i].V3Password;
                            tsnmp.PasswordDES = tlnList[i].V3Password;
                            tsnmp.PasswordMD5 = tlnList[i].V3Password;
                            // The device type text picks the OID layout in the get_ and set_
                            // methods: exactly "NLX" chooses one branch, anything else the other.
                            tsnmp.DeviceType = tlnList[i].Type;
                            tsnmp.SQLAccount = tlnList[i].SQLAccount;
                            tsnmp.SQLPassword = tlnList[i].SQLPassword;
                            tsnmp.SQLDatabase = tlnList[i].SQLDatabase;
                            tsnmp.SNMPPort = tlnList[i].SNMPPort;
                            tsnmp.HTTPSPort = tlnList[i].HttpsPort;
                            // Splitting on backslash and appending one after each piece makes the
                            // path end in a backslash: "C:\Data" becomes "C:\Data\", "C:\Data\"
                            // becomes "C:\Data\\", and an empty path becomes "\", which is no
                            // longer empty for the Park_ SQL checks.
                            string[] sqlpath = tlnList[i].SQLPath.Split('\\');
                            tsnmp.SQLPath = "";
                            for (int index = 0; index < sqlpath.Length; index++)
                            {
                                tsnmp.SQLPath += sqlpath[index];
                                tsnmp.SQLPath += "\\";
                            }
                            tsnmp.SQLAuthentication = tlnList[i].SQLAuthentication;
                            tsnmp.SQLServer = tlnList[i].SQLServer;

                            gSNMPSettingList.Add(tsnmp);
                        }
                    }
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Thread function: Scan SNMP data periodically
        /// </summary>
        void ScanSNMPDateServer()
        {
            try
            {
                // Target cycle is 300,000 ms from the start of one poll to the start of the next;
                // 5,000 ms is the fallback wait.
                int tWaitms = 5000;
                long tTick_Start, tTick_End;
                // Both ticks start equal, so the first pass usually waits 5 seconds; if the clock
                // has already moved, say by 16 ms, the first wait becomes 299,984 ms instead.
                tTick_Start = Environment.TickCount;
                tTick_End = Environment.TickCount;
                while (true)
                {
                    tTick_End = Environment.TickCount;
                    // Environment.TickCount is an int that wraps to negative after about 24.9
                    // days; widened to long, a wrapped reading is smaller than the start, and this
                    // branch falls back to a 5 second wait.
                    if (tTick_End <= tTick_Start)
                    {
                        tWaitms = 5000;
                    }
                    else
                    {
                        // Elapsed time is how long the last poll took, since the start tick is
                        // taken just before polling; e.g. a 12,000 ms poll gives a 288,000 ms
                        // sleep, while a poll of 300,000 ms or more gets only 5,000 ms.
                        tWaitms = (int)(tTick_End - tTick_Start);
                        if (tWaitms >= 300000)
                        {
                            tWaitms = 5000;
                        }
                        else
                        {
                            tWaitms = 300000 - tWaitms;
                        }
                    }
                    Thread.Sleep(tWaitms);
                    try
                    {
                        // Taken before polling so the next wait subtracts the time spent polling.
                        tTick_Start = Environment.TickCount;
                        // Count is read on each step through the list, which GetSNMPSettingList
                        // may rebuild from another thread; an exception from that is caught below
                        // and the loop carries on to the next sleep.
                        for (int index = 0; index < gSNMPSettingList.Count; index++)
                        {
                            // Targets missing a host, HTTPS port, v3 user name or password are
                            // skipped; a null field throws and ends this pass, not the thread.
                            if (gSNMPSettingList[index].HostName.Length > 0 && gSNMPSettingList[index].HTTPSPort.Length > 0 &&
                                gSNMPSettingList[index].UseName.Length > 0 && gSNMPSettingList[index].Password.Length > 0)
                            {
                                // Polling and storing for one host is done by UpdateData_FromIP,
                                // keyed by host and HTTPS port.
                                UpdateData_FromIP(gSNMPSettingList[index].HostName, gSNMPSettingList[index].HTTPSPort);
                                string tgetIPPort = gSNMPSettingList[index].HostName + ":" + gSNMPSettingList[index].HTTPSPort;
                                // Marks the page for refresh when the host just polled is the one
                                // on display; e.g. HostName "nl1" with HTTPSPort "8443" matches
                                // gDataDisplayIP "nl1:8443".
                                if (gDataDisplayIP == tgetIPPort)
                                {
                                    gDataDisplayRefreshFlag = true;
                                }
                            }
                        }
                    }
                    catch (Exception eLog)
                    {
                        m_logger.TraceError(eLog.ToString());
                    }
                }
            }
            catch (Exception eLog)
            {
                // Reached only if something outside the inner try throws; the thread then ends,
                // and because gScanSNMPDataThread stays set, StartScanSNMPDate won't start
                // another.
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Thread function: Process SNMP Receive
        /// </summary>
        void ListenTrapServer()
        {
            // Declared outside the try so the finally block can close it on every way out,
            // including Abort.
            Socket socket = null;
            try
            {
                // Read once at start; non-numeric text throws FormatException, which the outer
                // catch logs, and the thread ends without binding.
                int tTrapPort = Convert.ToInt32(gTrapPort);

                // IPv4 UDP socket, bound below to every local interface on the trap port.
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                EndPoint tBindEP = new IPEndPoint(IPAddress.Any, tTrapPort);
                /* Bind the socket to the IP address and port */
                try
                {
                    socket.Bind(tBindEP);
                    // With a 60 second receive timeout, ReceiveFrom throws when no datagram
                    // arrives in that time; the catch below turns that into inlen -1, so the loop
                    // wakes at least once a minute.
                    socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 60000);
                }
                catch (Exception)
                {
                    // Binding fails when the port is in use; the message box shows on this worker
                    // thread, the method returns, and the finally block closes the socket, leaving
                    // the thread Stopped so StartListenTrap can retry.
                    MessageBox.Show("The specified Trap Receiver port is occupied by another service. Please stop that service or use another port.");
                    return;
                }
                int inlen = -1;
                bool tTrapFlag = true;
                // Rebuilds the v3 user list from the settings loaded at this moment.
                AddPeer();                              //Add trapv3 username password

                while (true)
                {

                    /* Receive datagrams */
                    byte[] indata = new byte[32768];
                    // ReceiveFrom overwrites this with the sender's endpoint.
                    EndPoint tep = new IPEndPoint(IPAddress.Any, 0);
                    try
                    {
                        // Blocks until a datagram arrives or the timeout passes, and returns the
                        // byte count.
                        inlen = socket.ReceiveFrom(indata, ref tep);
                    }
                    catch (Exception ex)
                    {
                        // A timeout or socket error lands here; inlen -1 skips decoding, and the
                        // text is cleared again at the end of the pass.
                        strReceiveMsg = "Exception {0}" + ex.Message;
                        inlen = -1;
                    }
                    /* Check the length of incoming data is valid */
                    if (inlen > 0)
                    {
                        // The source address used for the event is the endpoint text before its
                        // first colon, e.g. "host:1024" gives "host".
                        strReceiveMsg = "";
                        /* Get source IP Address of the message */
                        string tipaddr = tep.ToString().Split(':')[0];

                        /* Process TrapReceiver port message */
                        /* Get the time the message was recieved */
                        DateTime tDT = DateTime.Now;
                        // General date/time pattern "G" in the current culture; this text becomes
                        // the event's Time.
                        string strDateTime = tDT.ToString("G");
                        // Reads the version field from the raw packet so the matching packet class
                        // can decode it; a version whose flag is off falls through every branch
                        // and is dropped without an event.
                        int protocolversion = SnmpPacket.GetProtocolVersion(indata, inlen);
                        if (protocolversion == (int)SnmpVersion.Ver1 && gEnableV1 == true)
                        {
                            // Reset for each packet; any decode exception clears it and the trap
                            // is dropped.
                            tTrapFlag = true;
                            try
                            {
                                SnmpV1TrapPacket pkt = new SnmpV1TrapPacket();
                                pkt.decode(indata, inlen);
                                string tMessage = "";
                                // Only the values are kept, one per line; the OIDs are not part of
                                // the message.
                                foreach (Vb v in pkt.Pdu.VbList)
                                {
                                    tMessage += v.Value.ToString() + "\r\n";
                                }
                                strReceiveMsg += tMessage;
                            }
                            catch (Exception)
                            {
                                tTrapFlag = false;
                            }

                            // Hands the text to AddEventMsg, which copies it to each enabled and
                            // monitoring entity.
                            if (tTrapFlag == true)
                                AddEventMsg(strDateTime, tipaddr, strReceiveMsg);
                        }
                        else if (protocolversion == (int)SnmpVersion.Ver2 && gEnableV2c == true)
                        {
                            tTrapFlag = true;
                            try
                            {
                                // Packets decoded here as version 2 can carry other PDU types;
                                // only V2Trap is accepted.
                                SnmpV2Packet pkt = new SnmpV2Packet();
                                pkt.decode(indata, inlen);

                                /*Check the V2 trap is valid*/
                                if (pkt.Pdu.Type != PduType.V2Trap)
                                {
                                    tTrapFlag = false;
                                }
                                else
                                {
                                    foreach (Vb v in pkt.Pdu.VbList)
                                    {
                                        // Besides building the message, each value is written to
                                        // the console with its OID and type name.
                                        Console.WriteLine("**** {0} {1}: {2}", v.Oid.ToString(), SnmpConstants.GetTypeName(v.Value.Type), v.Value.ToString());
                                        strReceiveMsg += v.Value.ToString() + "\r\n";
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                tTrapFlag = false;
                            }

                            if (tTrapFlag == true)
                                AddEventMsg(strDateTime, tipaddr, strReceiveMsg);
                        }
                        else if (protocolversion == (int)SnmpVersion.Ver3 && gEnableV3 == true)
                        {
                            SnmpV3Packet pkt = new SnmpV3Packet();
                            // GetUSM reads just the security header, without keys, so the user
                            // name and engine id can pick the secrets needed for the full decode.
                            UserSecurityModel usm = pkt.GetUSM(indata, inlen);

                            // Packets without an engine id or user name are dropped with no event.
                            if (usm.EngineId.Length > 0 && usm.SecurityName.Length > 0)
                            {
                                tTrapFlag = true;
                                try
                                {
                                    // An unknown user gives null and the packet is dropped without
                                    // an event.
                                    USMPeer peer = FindPeer(usm.EngineId, usm.SecurityName);
                                    if (peer != null)
                                    {
                                        // The packet takes the peer's protocols and, where
                                        // enabled, its secrets before decode, so decryption and
                                        // authentication use the configured v3 password.
                                        pkt.USM.Authentication = peer.AuthenticationType;
                                        pkt.USM.Privacy = peer.PrivacyType;
                                        if (peer.PrivacyType != PrivacyProtocols.None)
                                        {
                                            pkt.USM.PrivacySecret.Set((byte[])peer.PrivacySecret);
                                        }
                                        if (peer.AuthenticationType != AuthenticationDigests.None)
                                        {
                                            pkt.USM.AuthenticationSecret.Set((byte[])peer.AuthenticationSecret);
                                        }

                                        tTrapFlag = true;
                                        try
                                        {
                                            // Decode fails when the password or protocols don't
                                            // match the sender's; the trap is then dropped.
                                            pkt.decode(indata, inlen);
                                            foreach (Vb v in pkt.Pdu.VbList)
                                            {
                                                strReceiveMsg += v.Value.ToString() + "\r\n";
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            tTrapFlag = false;
                                        }
                                        if (tTrapFlag == true)
                                            AddEventMsg(strDateTime, tipaddr, strReceiveMsg);
                                    }
                                }
                                catch (Exception)
                                {
                                    tTrapFlag = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Negative inlen means a timeout or error; only a zero-length datagram
                        // sets this text, and it is cleared by the next statement.
                        if (inlen == 0)
                        {
                            strReceiveMsg = "Zero length packet received.";
                        }
                    }
                    // Cleared at the end of every pass, so other threads see trap text only while
                    // a packet is being handled.
                    strReceiveMsg = "";
                }
            }
            catch (Exception eLog)
            {
                // Ends the thread on any unhandled error. On Abort, ThreadAbortException is caught
                // and logged here and then raised again by the runtime after this block, so the
                // finally still runs.
                m_logger.TraceError(eLog.ToString());
            }
            finally
            {
                if (socket != null)
                {
                    // Frees the port; the restart path in StartListenTrap joins this thread before
                    // the new listener binds.
                    socket.Close();
                }
            }
        }

        /// <summary>
        /// Fuction: Add Trap V3 setting to list
        /// </summary>
        private void AddPeer()
        {
            // Runs at listener start; clearing first means users removed from the settings are
            // dropped as well.
            _usmPeers.Clear();

            try
            {
                // Each user gets MD5 authentication and DES privacy, both keyed by the same
                // password, and a null engine id; FindPeer has a second pass that compares the
                // user name alone.
                for (int i = 0; i < gSNMPTrapv3ReceiverList.Count; i++)
                {
                    _usmPeers.Add(new USMPeer(
                    null,
                    new OctetString(gSNMPTrapv3ReceiverList[i].UseName),
                    AuthenticationDigests.MD5,
                    new OctetString(gSNMPTrapv3ReceiverList[i].Password),
                    PrivacyProtocols.DES,
                    new OctetString(gSNMPTrapv3ReceiverList[i].Password)));
                }
            }
            catch (Exception eLog)
            {
                // An error stops the loop, leaving the users added before it.
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Function: Search Trap v3 setting
        /// </summary>
        private USMPeer FindPeer(OctetString engineId, OctetString securityName)
        {
            // The first pass needs both engine id and user name to match, and a null engine id
            // skips it; the second pass accepts a name match alone. The first match in list order
            // wins, so duplicate user names resolve to the earlier entry.
            if (engineId != null)
            {
                foreach (USMPeer peer in _usmPeers)
                {
                    if (peer.IsMatch(engineId, securityName))
                        return peer;
                }
            }

            foreach (USMPeer peer in _usmPeers)
            {
                if (peer.IsMatch(securityName))
                    return peer;
            }

            return null;
        }

        public void Init_List()
        {
            try
            {
                // Allocates every slot: 512 netlinks, each with two MCU lists, one NetLinkConnect
                // and 24 device slots of two lists, 25,600 lists in all. Calling it again replaces
                // everything and drops stored rows and device counts. It has to run before
                // Park_DeviceCount or UpdateSet_FromIP read the slots.
                for (int ipIndex = 0; ipIndex < 512; ipIndex++)
                {
                    gArrayMCUDataList[ipIndex] = new List<ParameterData>();
                    gArrayMCUSetList[ipIndex] = new List<ParameterData>();
                    gNetLinkConnectList[ipIndex] = new NetLinkConnect();
                    for (int deviceIndex = 0; deviceIndex < 24; deviceIndex++)
                    {
                        gArrayDevXDataList[deviceIndex, ipIndex] = new List<ParameterData>();
                        gArrayDevXSetList[deviceIndex, ipIndex] = new List<ParameterData>();
                    }
                }
                // Display lists are replaced too, so references held to the old lists no longer
                // see new rows.
                gMCUDataList = new List<ParameterData>();
                gMCUSetList = new List<ParameterData>();
                for (int index = 0; index < 24; index++)
                {
                    gDevXDataList[index] = new List<ParameterData>();
                    gDevXSetList[index] = new List<ParameterData>();
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        public void btnMonitorClick(bool MonitorFlag)
        {
            try
            {
                // Sets Monitoring on this entity's gEntityList row to the flag; with no row, which
                // UpdateEntiyList adds, nothing changes and traps produce no events for this
                // entity.
                string tEntityGuid = GetIPGuid();
                if (MonitorFlag)
                {
                    for (int i = 0; i < gEntityList.Count; i++)
                    {
                        if (gEntityList[i].EntityGuid.CompareTo(tEntityGuid) == 0)
                        {
                            gEntityList[i].Monitoring = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < gEntityList.Count; i++)
                    {
                        if (gEntityList[i].EntityGuid.CompareTo(tEntityGuid) == 0)
                        {
                            gEntityList[i].Monitoring = false;
                        }
                    }
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        public void AddEventMsg(string time, string ip, string msg)
        {
            try
            {
                // Each trap is copied to every row with both EnableEvent and Monitoring set, not
                // matched to the sender; e.g. two such entities give two EntityEvent records and
                // raise gEventCntTotal by 2.
                for (int i = 0; i < gEntityList.Count; i++)
                {
                    if (gEntityList[i].EnableEvent == true && gEntityList[i].Monitoring == true)
                    {
                        EntityEvent tevent = new EntityEvent();
                        tevent.EntityGuid = gEntityList[i].EntityGuid;
                        tevent.Time = time;
                        tevent.IP = ip;
                        tevent.Message = msg;
                        // Runs on the listener thread and appends to the shared static list;
                        // readers on other threads see records as they are added.
                        gEntityEventList.Add(tevent);
                        gEventCntTotal += 1;
                    }
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
            // Raised once per call, even when no row qualified.
            gUpdateEventCnt += 1;
        }

        /// <summary>
        /// Reads the netlink unit's own fields with one GET request and copies the values into
        /// pData by position; the field set and order depend on DeviceType.
        /// </summary>
        void get_NetLink_Data(ref NetLinkData pData, SNMPSettings pSNMP)
        {
            try
            {
                string tOID = "";
                int tOIDIndex = 0;
                int tSubGroup = 0;
                // Buffers of 128 leave room for any of the OID lists here; only the first OIDCount
                // entries are sent.
                string[] tOIDList = new string[128];
                string[] tUsedOIDList = null;
                string[] tOIDValue = new string[128];
                int OIDCount = 0;
                // Values start as empty strings, so a field the agent didn't return, or a failed
                // request, reads as empty rather than null.
                for (int i = 0; i < tOIDList.Length; i++)
                {
                    tOIDList[i] = "";
                    tOIDValue[i] = "";
                }

                // Logs the target settings at error level before each poll; the SQL password is
                // masked.
                m_logger.TraceError("DeviceType " + pSNMP.DeviceType);
                m_logger.TraceError("HostName " + pSNMP.HostName);
                m_logger.TraceError("HTTPSPort " + pSNMP.HTTPSPort);
                m_logger.TraceError("V3Username " + pSNMP.UseName);
                m_logger.TraceError("Ver " + pSNMP.OptionVersion);
                m_logger.TraceError("SNMPPort " + pSNMP.SNMPPort);
                m_logger.TraceError("SQLAuthentication " + pSNMP.SQLAuthentication);
                m_logger.TraceError("SQLDatabase " + pSNMP.SQLDatabase);
                m_logger.TraceError("SQLPath " + pSNMP.SQLPath);
                m_logger.TraceError("SQLServer " + pSNMP.SQLServer);
                m_logger.TraceError("SQLAccount " + pSNMP.SQLAccount);
                m_logger.TraceError("SQLPassword ********");

                // Exact, case-sensitive match; any other device type, including an empty one, uses
                // the second OID layout.
                if (pSNMP.DeviceType == "NLX")
                {
                    // Prefix under the SNMP enterprises arc 1.3.6.1.4.1; the two device types use
                    // different sub-trees below it.
                    tOID = "1.3.6.1.4.1.42520.5.";
                    tSubGroup = 100;
                    tOIDIndex += 1;
                    // Each OID is prefix + sub-group + "." + field + ".0", the scalar instance
                    // suffix; here sub-group 100 and field 1 give "1.3.6.1.4.1.42520.5.100.1.0".
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.1    Time
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.2    Site ID
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.3    Cabinet internal temperature
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.4    External temperature
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.5    ADC1 Reading
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.6    ADC2 Reading
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.7    Event1
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.8    CNTRL1
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.9    CNTRL2

                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.10   DeviceDetectCnt
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.11   NextServicedue
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.12    Status
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.13    Version
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.14    CurrentSense1
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.15    CurrentSense2
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.16    CurrentSense3
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //100.17    CurrentSense4
                    // Copies the 17 OIDs built into an array of exactly that size, which is what
                    // the request sends.
                    tUsedOIDList = new string[OIDCount];
                    for (int i = 0; i < OIDCount; i++)
                    {
                        tUsedOIDList[i] = tOIDList[i];
                    }
                    // One GET with all 17 varbinds; the reply values are read back in the order
                    // sent.
                    get_SNMP_V1_2C_3_data(pSNMP, tUsedOIDList, ref tOIDValue);

                    // Restarts the counter to read values in the same order the OIDs were added;
                    // reordering either list alone would assign values to the wrong fields.
                    OIDCount = 0;
                    pData.Time = tOIDValue[OIDCount++];
                    pData.SiteID = tOIDValue[OIDCount++];
                    pData.CabinetInternalTemperature = tOIDValue[OIDCount++];
                    pData.ExternalTemperature = tOIDValue[OIDCount++];
                    pData.ADC1Reading = tOIDValue[OIDCount++];
                    pData.ADC2Reading = tOIDValue[OIDCount++];
                    pData.Event1 = tOIDValue[OIDCount++];
                    pData.CNTRL1 = tOIDValue[OIDCount++];
                    pData.CNTRL2 = tOIDValue[OIDCount++];

                    pData.DeviceDetectCnt = tOIDValue[OIDCount++];
                    pData.NextServicedue = tOIDValue[OIDCount++];
                    pData.Status = tOIDValue[OIDCount++];
                    pData.Version = tOIDValue[OIDCount++];
                    pData.CurrentSense1 = tOIDValue[OIDCount++];
                    pData.CurrentSense2 = tOIDValue[OIDCount++];
                    pData.CurrentSense3 = tOIDValue[OIDCount++];
                    pData.CurrentSense4 = tOIDValue[OIDCount++];
                }
                else
                {
                    // Second layout: sub-group 10, with fields 9 and 11 not requested, so 15 OIDs
                    // in all.
                    tOID = "1.3.6.1.4.1.42520.3.";
                    tSubGroup = 10;
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.1
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.2
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.3
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.4
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.5
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.6
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.7
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.8
                    tOIDIndex += 1;
                    // Two increments skip field 9.
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.10
                    tOIDIndex += 1;
                    // Two increments skip field 11.
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.12
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.13
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.14
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.15
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.16
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";           //10.17
                    tUsedOIDList = new string[OIDCount];
                    for (int i = 0; i < OIDCount; i++)
                    {
                        tUsedOIDList[i] = tOIDList[i];
                    }
                    get_SNMP_V1_2C_3_data(pSNMP, tUsedOIDList, ref tOIDValue);
                    OIDCount = 0;
                    // Position-to-field map for this layout: 10.1 Time, 10.2 SiteID, 10.3
                    // CabinetInternalTemperature, 10.4 and 10.5 CurrentSense1 and 2, 10.6
                    // ExternalTemperature, 10.7 and 10.8 the ADC readings, 10.10 Event1, 10.12 and
                    // 10.13 CNTRL1 and 2, 10.14 DeviceDetectCnt, 10.15 NextServicedue, 10.16
                    // Status, 10.17 Version. CurrentSense3 and 4 are not set in this layout.
                    pData.Time = tOIDValue[OIDCount++];
                    pData.SiteID = tOIDValue[OIDCount++];
                    pData.CabinetInternalTemperature = tOIDValue[OIDCount++];
                    pData.CurrentSense1 = tOIDValue[OIDCount++];
                    pData.CurrentSense2 = tOIDValue[OIDCount++];
                    pData.ExternalTemperature = tOIDValue[OIDCount++];
                    pData.ADC1Reading = tOIDValue[OIDCount++];
                    pData.ADC2Reading = tOIDValue[OIDCount++];
                    pData.Event1 = tOIDValue[OIDCount++];
                    pData.CNTRL1 = tOIDValue[OIDCount++];
                    pData.CNTRL2 = tOIDValue[OIDCount++];
                    pData.DeviceDetectCnt = tOIDValue[OIDCount++];
                    pData.NextServicedue = tOIDValue[OIDCount++];
                    pData.Status = tOIDValue[OIDCount++];
                    pData.Version = tOIDValue[OIDCount++];
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Writes CNTRL1 and CNTRL2 to the device, each as its own SET and only when its text is
        /// non-empty; empty means that output is left as it is. There is no try block here, so a
        /// null CNTRL1 or CNTRL2 throws to the caller.
        /// </summary>
        public void set_NetLink_Data(ref NetLinkData pData, SNMPSettings pSNMP)
        {
            string tOID = "";
            string tOIDNewValue = "";
            string tOIDSource = "";
            int tOIDIndex = 0;
            int tSubGroup = 0;

            if (pSNMP.DeviceType == "NLX")
            {
                tOID = "1.3.6.1.4.1.42520.5.";
                tSubGroup = 100;
                tOIDIndex += 1;     //100.1    Time
                tOIDIndex += 1;     //100.2    Site ID
                tOIDIndex += 1;     //100.3    Cabinet internal temperature
                tOIDIndex += 1;     //100.4    External temperature
                tOIDIndex += 1;     //100.5    ADC1 Reading
                tOIDIndex += 1;     //100.6    ADC2 Reading
                tOIDIndex += 1;     //100.7    Event1
                // The counter now stands at 8, the CNTRL1 field in this layout.
                tOIDIndex += 1;     //100.8    CNTRL1

                if (pData.CNTRL1.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //100.8    CNTRL1
                    tOIDNewValue = pData.CNTRL1;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                // Field 9 is CNTRL2 in this layout.
                tOIDIndex += 1;
                if (pData.CNTRL2.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //100.9    CNTRL2
                    tOIDNewValue = pData.CNTRL2;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }

                tOIDIndex += 1;         //100.10   DeviceDetectCnt
                tOIDIndex += 1;         //100.11   NextServicedue
                tOIDIndex += 1;         //100.12   Status
                tOIDIndex += 1;         //100.13   Version
                tOIDIndex += 1;         //100.14   CurrentSense1
                tOIDIndex += 1;         //100.15   CurrentSense2

                tOIDIndex += 1;         //100.16   CurrentSense3
                tOIDIndex += 1;         //100.17   CurrentSense4
            }
            else
            {
                tOID = "1.3.6.1.4.1.42520.3.";
                tSubGroup = 10;
                tOIDIndex += 1;         //10.1
                tOIDIndex += 1;         //10.2
                tOIDIndex += 1;         //10.3
                tOIDIndex += 1;         //10.4
                tOIDIndex += 1;         //10.5
                tOIDIndex += 1;         //10.6
                tOIDIndex += 1;         //10.7
                tOIDIndex += 1;         //10.8
                tOIDIndex += 1;         //10.9
                tOIDIndex += 1;         //10.10
                tOIDIndex += 1;         //10.11
                // After twelve steps the counter is 12, so this layout writes CNTRL1 to 10.12 and
                // CNTRL2 to 10.13, the same fields get_NetLink_Data reads them from.
                tOIDIndex += 1;         //10.12

                if (pData.CNTRL1.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //10.12    CNTRL1
                    tOIDNewValue = pData.CNTRL1;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;
                if (pData.CNTRL2.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //10.13    CNTRL2
                    tOIDNewValue = pData.CNTRL2;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;         //10.14
                tOIDIndex += 1;         //10.15
                tOIDIndex += 1;         //10.16
                tOIDIndex += 1;         //10.17
            }
        }

        /// <summary>
        /// Reads one power device slot with a single GET of 34 fields and copies the values into
        /// pData by position.
        /// </summary>
        void get_FPx_Data(ref FPData pData, int pIndex, SNMPSettings pSNMP)
        {
            try
            {
                string tOID = "";
                int tOIDIndex = 0;
                int tSubGroup = pIndex;
                string[] tOIDList = new string[128];
                string[] tUsedOIDList = null;
                string[] tOIDValue = new string[128];
                int OIDCount = 0;
                for (int i = 0; i < tOIDList.Length; i++)
                {
                    tOIDList[i] = "";
                    tOIDValue[i] = "";
                }

                // Sub-group is the slot index plus one: slot 0 reads sub-group 1 and slot 3
                // sub-group 4, e.g. field 2 of slot 0 is prefix + "1.2.0".
                tSubGroup += 1;
                // Same prefix choice as the netlink read, by exact "NLX" match.
                if (pSNMP.DeviceType == "NLX")
                {
                    tOID = "1.3.6.1.4.1.42520.5.";
                }
                else
                {
                    tOID = "1.3.6.1.4.1.42520.3.";
                }
                // Index records the zero-based slot, not the sub-group number.
                pData.Index = pIndex.ToString();
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.1    Time
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.2    Device ID
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.3    Model Number
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.4    System Fault Status
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.5    AC Fault Status
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.6    FAI Status
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.7    Output Latching On FAI
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.8    AC Input Voltage
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.9    Output Voltage
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.10   Output Current
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.11   Battery Voltage
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.12   Battery Charge Current
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.13   Battery Fault Detect
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.14   Total Power Up Time
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.15   Battery Installed Time
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.16   Number Of AC Fault Detected
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.17   Number Of System Fault Detected
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.18   Rated Battery Life
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.19   Rated Capacity
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.20   Battery State Of Charge
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.21   Battery Status
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.22   Battery Test Status
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.23   Battery Last Test Date
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.24   Battery Last Test Discharge Time
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.25   Repeat Test Interval
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.26   Version
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.27   System Fault Description
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.28   Battery Tests Performed
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.29   Battery Tests Failed
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.30   Required Battery Runtime
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.31   Actual Standby
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.32   Set Reset Output
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.33   Battery Schedule Test Date/Time
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.34   Output Reset Delay
                // Trims to the 34 OIDs built and clears their value slots, so a failed request
                // leaves every field empty.
                tUsedOIDList = new string[OIDCount];
                for (int i = 0; i < OIDCount; i++)
                {
                    tUsedOIDList[i] = tOIDList[i];
                    tOIDValue[i] = "";
                }
                get_SNMP_V1_2C_3_data(pSNMP, tUsedOIDList, ref tOIDValue);

                OIDCount = 0;

                // Position order has to follow the OID order above: position 1 is field 1, Time,
                // through position 34, field 34, OutputResetDelay.
                pData.Time = tOIDValue[OIDCount++];
                pData.DeviceID = tOIDValue[OIDCount++];
                pData.ModelNumber = tOIDValue[OIDCount++];
                pData.SystemFaultStatus = tOIDValue[OIDCount++];
                pData.ACFaultStatus = tOIDValue[OIDCount++];
                pData.FAIStatus = tOIDValue[OIDCount++];
                pData.OutputLatchingOnFAI = tOIDValue[OIDCount++];
                pData.ACInputVoltage = tOIDValue[OIDCount++];
                pData.OutputVoltage = tOIDValue[OIDCount++];
                pData.OutputCurrent = tOIDValue[OIDCount++];
                pData.BatteryVoltage = tOIDValue[OIDCount++];
                pData.BatteryChargeCurrent = tOIDValue[OIDCount++];
                pData.BatteryFaultDetect = tOIDValue[OIDCount++];
                pData.TotalPowerUpTime = tOIDValue[OIDCount++];
                pData.BatteryInstalledTime = tOIDValue[OIDCount++];
                pData.NumberOfACFaultDetected = tOIDValue[OIDCount++];
                pData.NumberOfSystemFaultDetected = tOIDValue[OIDCount++];
                pData.RatedBatteryLife = tOIDValue[OIDCount++];
                pData.RatedCapacity = tOIDValue[OIDCount++];
                pData.BatteryStateOfCharge = tOIDValue[OIDCount++];
                pData.BatteryStatus = tOIDValue[OIDCount++];
                pData.BatteryTestStatus = tOIDValue[OIDCount++];
                pData.BatteryLastTestDate = tOIDValue[OIDCount++];
                pData.BatteryLastTestDischargeTime = tOIDValue[OIDCount++];
                pData.RepeatTestInterval = tOIDValue[OIDCount++];
                pData.Version = tOIDValue[OIDCount++];
                pData.SystemFaultDescription = tOIDValue[OIDCount++];
                pData.BatteryTestsPerformed = tOIDValue[OIDCount++];
                pData.BatteryTestsFailed = tOIDValue[OIDCount++];
                pData.RequiredBatteryRuntime = tOIDValue[OIDCount++];
                pData.ActualStandby = tOIDValue[OIDCount++];
                pData.ResetOutput = tOIDValue[OIDCount++];
                pData.BatteryScheduleTestDateTime = tOIDValue[OIDCount++];
                pData.OutputResetDelay = tOIDValue[OIDCount++];
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Writes the settable fields of one power device slot, each as a separate SET and only
        /// when non-empty: fields 13, 18, 19, 21, 22, 25, 30, 32, 33 and 34 under sub-group slot +
        /// 1.
        /// </summary>
        public void set_FPx_Data(ref FPData pData, int pIndex, SNMPSettings pSNMP)
        {
            try
            {
                string tOID = "";
                string tOIDNewValue = "";
                string tOIDSource = "";
                int tOIDIndex = 0;
                int tSubGroup = pIndex;
                tSubGroup += 1;
                if (pSNMP.DeviceType == "NLX")
                {
                    tOID = "1.3.6.1.4.1.42520.5.";
                }
                else
                {
                    tOID = "1.3.6.1.4.1.42520.3.";
                }
                // The counter walks the same field numbers get_FPx_Data reads, so each write lands
                // on the field its value came from.
                tOIDIndex += 1;     //120.1    Time
                tOIDIndex += 1;     //120.2    Device ID
                tOIDIndex += 1;     //120.3    Model Number
                tOIDIndex += 1;     //120.4    System Fault Status
                tOIDIndex += 1;     //120.5    AC Fault Status
                tOIDIndex += 1;     //120.6    FAI Status
                tOIDIndex += 1;     //120.7    Output Latching On FAI
                tOIDIndex += 1;     //120.8    AC Input Voltage
                tOIDIndex += 1;     //120.9    Output Voltage
                tOIDIndex += 1;     //120.10   Output Current
                tOIDIndex += 1;     //120.11   Battery Voltage
                tOIDIndex += 1;     //120.12   Battery Charge Current
                tOIDIndex += 1;     //120.13   Battery Fault Detect
                // E.g. slot 0 with BatteryFaultDetect set sends one SET to prefix + "1.13.0".
                if (pData.BatteryFaultDetect.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.13  Battery Fault Detect
                    tOIDNewValue = pData.BatteryFaultDetect;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.14   Total Power Up Time
                tOIDIndex += 1;     //120.15  Battery Installed Time
                tOIDIndex += 1;     //120.16  Number Of AC Fault Detected
                tOIDIndex += 1;     //120.17  Number Of System Fault Detected
                tOIDIndex += 1;     //120.18  Rated Battery Life
                // Fields 18 and 19, RatedBatteryLife and RatedCapacity, are next to each other, so
                // two non-empty values send two back-to-back requests.
                if (pData.RatedBatteryLife.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.18  RatedBatteryLife
                    tOIDNewValue = pData.RatedBatteryLife;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.19  Rated Capacity
                if (pData.RatedCapacity.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.19  Rated Capacity
                    tOIDNewValue = pData.RatedCapacity;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.20  Battery State Of Charge
                tOIDIndex += 1;     //120.21  Battery Status
                if (pData.BatteryStatus.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.21  Battery Status
                    tOIDNewValue = pData.BatteryStatus;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.22  Battery Test Status
                if (pData.BatteryTestStatus.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.22  Battery Test Status
                    tOIDNewValue = pData.BatteryTestStatus;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.23  Battery Last Test Date
                tOIDIndex += 1;     //120.24  Battery Last Test Discharge Time
                tOIDIndex += 1;     //120.25  Repeat Test Interval
                if (pData.RepeatTestInterval.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.25  Repeat Test Interval
                    tOIDNewValue = pData.RepeatTestInterval;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.26  Version
                tOIDIndex += 1;     //120.27  System Fault Description
                tOIDIndex += 1;     //120.28  Battery Tests Performed
                tOIDIndex += 1;     //120.29  Battery Tests Failed
                tOIDIndex += 1;     //120.30  Required Battery Runtime
                if (pData.RequiredBatteryRuntime.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.30 RequiredBatteryRuntime
                    tOIDNewValue = pData.RequiredBatteryRuntime;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.31  Actual Standby
                tOIDIndex += 1;     //120.32  Set Reset Output
                if (pData.ResetOutput.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.32 Set Reset Output
                    tOIDNewValue = pData.ResetOutput;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.33  Battery Schedule Test Date/Time
                if (pData.BatteryScheduleTestDateTime.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.33 Battery Schedule Test Date/Time
                    tOIDNewValue = pData.BatteryScheduleTestDateTime;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;     //120.34  Output Reset Delay
                if (pData.OutputResetDelay.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //120.34 Output Reset Delay
                    tOIDNewValue = pData.OutputResetDelay;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Reads one eight-channel device slot: one GET of 19 fields per channel, then one GET of
        /// six device-wide fields, nine requests in all.
        /// </summary>
        void get_M8x_Data(ref M8Data pData, int pIndex, SNMPSettings pSNMP)
        {
            try
            {
                string tOID = "";
                int tOIDIndex = 0;
                int tSubGroup = 0;
                string[] tOIDList = new string[128];
                string[] tUsedOIDList = null;
                string[] tOIDValue = new string[128];
                int OIDCount = 0;
                for (int i = 0; i < tOIDList.Length; i++)
                {
                    tOIDList[i] = "";
                    tOIDValue[i] = "";
                }

                if (pSNMP.DeviceType == "NLX")
                {
                    tOID = "1.3.6.1.4.1.42520.5.";
                    // NLX slots start their sub-groups at 32 and others at 6, plus one below; e.g.
                    // NLX slot 0 uses sub-group 33 and slot 2 uses 35, while slot 0 of the other
                    // type uses 7.
                    tSubGroup = pIndex + 32;
                }
                else
                {
                    tOID = "1.3.6.1.4.1.42520.3.";
                    tSubGroup = pIndex + 6;
                }
                // Index keeps the zero-based slot number.
                pData.Index = pIndex.ToString();
                tSubGroup += 1;

                for (int i = 1; i <= 8; i++)
                {
                    // Both counters restart per channel, so each request holds the same 19 fields.
                    tOIDIndex = 0;
                    OIDCount = 0;
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.1    Description x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.2    Voltage x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.3    Current x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.4    Power x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.5    PowerReady x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.6    ControlInput x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.7    FAIState x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.8    Status x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.9    CtlInputType x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.10    OutputLoadType x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.11    UnlockOnFAIActivation x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.12    UnlockOnAcLoss x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.13    EmailAlertOnFault x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.14    VoltageLowerLimit x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.15    VoltageUpperLimit x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.16    CurrentLowerLimit x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.17    CurrentUpperLimit x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.18    Enable x
                    tOIDIndex += 1;
                    tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.19    Reset x
                    tUsedOIDList = new string[OIDCount];
                    for (int j = 0; j < OIDCount; j++)
                    {
                        tUsedOIDList[j] = tOIDList[j];
                        // Value slots are cleared before each request, so a failed channel shows
                        // empty strings rather than the previous channel's values.
                        tOIDValue[j] = "";
                    }
                    get_SNMP_V1_2C_3_data(pSNMP, tUsedOIDList, ref tOIDValue);
                    OIDCount = 0;
                    // Channel i lands in array element i - 1, so the M8Data arrays are read and
                    // written at elements 0 to 7.
                    pData.Description[i - 1] = tOIDValue[OIDCount++];
                    pData.Voltage[i - 1] = tOIDValue[OIDCount++];
                    pData.Current[i - 1] = tOIDValue[OIDCount++];
                    pData.Power[i - 1] = tOIDValue[OIDCount++];
                    pData.PowerReady[i - 1] = tOIDValue[OIDCount++];
                    pData.ControlInput[i - 1] = tOIDValue[OIDCount++];
                    pData.FAIState[i - 1] = tOIDValue[OIDCount++];
                    pData.Status[i - 1] = tOIDValue[OIDCount++];
                    pData.CtlInputType[i - 1] = tOIDValue[OIDCount++];
                    pData.OutputLoadType[i - 1] = tOIDValue[OIDCount++];
                    pData.UnlockOnFAIActivation[i - 1] = tOIDValue[OIDCount++];
                    pData.UnlockOnAcLoss[i - 1] = tOIDValue[OIDCount++];
                    pData.EmailAlertOnFault[i - 1] = tOIDValue[OIDCount++];
                    pData.VoltageLowerLimit[i - 1] = tOIDValue[OIDCount++];
                    pData.VoltageUpperLimit[i - 1] = tOIDValue[OIDCount++];
                    pData.CurrentLowerLimit[i - 1] = tOIDValue[OIDCount++];
                    pData.CurrentUpperLimit[i - 1] = tOIDValue[OIDCount++];
                    pData.Enable[i - 1] = tOIDValue[OIDCount++];
                    pData.Reset[i - 1] = tOIDValue[OIDCount++];
                }
                // Device-wide fields use sub-group.field.0 with field numbers 9 to 14: Version at
                // 9, the four limit percents at 10 to 13, Measurement at 14.
                tOIDIndex = 8;
                OIDCount = 0;
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.1   Version
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.2   VoltageLowerLimitPercent
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.3   VoltageUpperLimitPercent
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.4   CurrentLowerLimitPercent
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.5   CurrentUpperLimitPercent
                tOIDIndex += 1;
                tOIDList[OIDCount++] = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.6   Measurement
                tUsedOIDList = new string[OIDCount];
                for (int j = 0; j < OIDCount; j++)
                {
                    tUsedOIDList[j] = tOIDList[j];
                    tOIDValue[j] = "";
                }
                // The ninth request; its six values follow the same positional order.
                get_SNMP_V1_2C_3_data(pSNMP, tUsedOIDList, ref tOIDValue);

                OIDCount = 0;
                pData.Version = tOIDValue[OIDCount++];
                pData.VoltageLowerLimitPercent = tOIDValue[OIDCount++];
                pData.VoltageUpperLimitPercent = tOIDValue[OIDCount++];
                pData.CurrentLowerLimitPercent = tOIDValue[OIDCount++];
                pData.CurrentUpperLimitPercent = tOIDValue[OIDCount++];
                pData.Measurement = tOIDValue[OIDCount++];
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Writes the settable channel and device-wide fields of one eight-channel slot, each
        /// non-empty value as its own SET, using the same sub-group rule as get_M8x_Data.
        /// </summary>
        public void set_M8x_Data(ref M8Data pData, int pIndex, SNMPSettings pSNMP)
        {
            try
            {
                string tOID = "";
                string tOIDNewValue = "";
                string tOIDSource = "";
                int tOIDIndex = 0;
                int tSubGroup = 0;

                if (pSNMP.DeviceType == "NLX")
                {
                    tOID = "1.3.6.1.4.1.42520.5.";
                    tSubGroup = pIndex + 32;
                }
                else
                {
                    tOID = "1.3.6.1.4.1.42520.3.";
                    tSubGroup = pIndex + 6;
                }

                tSubGroup += 1;

                for (int i = 1; i <= 8; i++)
                {
                    // Per channel, the fields written are 1 (Description) and 9 to 19; fields 2 to
                    // 8 are readings and are only stepped over.
                    tOIDIndex = 0;

                    tOIDIndex += 1;
                    if (pData.Description[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.1    Description x
                        tOIDNewValue = pData.Description[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;     //33.x.2    Voltage x
                    tOIDIndex += 1;     //33.x.3    Current x
                    tOIDIndex += 1;     //33.x.4    Power x
                    tOIDIndex += 1;     //33.x.5    PowerReady x
                    tOIDIndex += 1;     //33.x.6    ControlInput x
                    tOIDIndex += 1;     //33.x.7    FAIState x
                    tOIDIndex += 1;     //33.x.8    Status x
                    // The counter reaches 9, CtlInputType.
                    tOIDIndex += 1;
                    if (pData.CtlInputType[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //OID: 33.x.9    CtlInputType x
                        tOIDNewValue = pData.CtlInputType[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.OutputLoadType[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.10    OutputLoadType x
                        tOIDNewValue = pData.OutputLoadType[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.UnlockOnFAIActivation[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.11    UnlockOnFAIActivation x
                        tOIDNewValue = pData.UnlockOnFAIActivation[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.UnlockOnAcLoss[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.12    UnlockOnAcLoss x
                        tOIDNewValue = pData.UnlockOnAcLoss[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.EmailAlertOnFault[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.13    EmailAlertOnFault x
                        tOIDNewValue = pData.EmailAlertOnFault[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.VoltageLowerLimit[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.14    VoltageLowerLimit x
                        tOIDNewValue = pData.VoltageLowerLimit[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.VoltageUpperLimit[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.15    VoltageUpperLimit x
                        tOIDNewValue = pData.VoltageUpperLimit[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.CurrentLowerLimit[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.16    CurrentLowerLimit x
                        tOIDNewValue = pData.CurrentLowerLimit[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.CurrentUpperLimit[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.17    CurrentUpperLimit x
                        tOIDNewValue = pData.CurrentUpperLimit[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.Enable[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.18    Enable x
                        tOIDNewValue = pData.Enable[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                    tOIDIndex += 1;
                    if (pData.Reset[i - 1].Length > 0)
                    {
                        tOIDNewValue = "";
                        tOIDSource = tOID + tSubGroup.ToString() + "." + i.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.x.19    Reset x
                        tOIDNewValue = pData.Reset[i - 1];
                        set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                    }
                }
                // Device-wide part: Version at field 9 is skipped, then the four limit percents go
                // to fields 10 to 13 and Measurement to 14.
                tOIDIndex = 8;

                tOIDIndex += 1;             //33.9.1  Version
                // The counter is 10 here, VoltageLowerLimitPercent.
                tOIDIndex += 1;
                if (pData.VoltageLowerLimitPercent.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.2   VoltageLowerLimitPercent
                    tOIDNewValue = pData.VoltageLowerLimitPercent;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;
                if (pData.VoltageUpperLimitPercent.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.3   VoltageUpperLimitPercent
                    tOIDNewValue = pData.VoltageUpperLimitPercent;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;
                if (pData.CurrentLowerLimitPercent.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.4   CurrentLowerLimitPercent
                    tOIDNewValue = pData.CurrentLowerLimitPercent;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;
                if (pData.CurrentUpperLimitPercent.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.5   CurrentUpperLimitPercent
                    tOIDNewValue = pData.CurrentUpperLimitPercent;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
                tOIDIndex += 1;
                if (pData.Measurement.Length > 0)
                {
                    tOIDNewValue = "";
                    tOIDSource = tOID + tSubGroup.ToString() + "." + tOIDIndex.ToString() + ".0";     //33.9.6   Measurement
                    tOIDNewValue = pData.Measurement;
                    set_SNMP_V1_2C_3_data(pSNMP, tOIDSource, tOIDNewValue);
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Sends one GET for all OIDs in pOID using the version in OptionVersion (1, 2 or 3) and
        /// writes each reply value into pOIDValue at the same position; slots it doesn't reach keep
        /// what the caller put there.
        /// </summary>
        void get_SNMP_V1_2C_3_data(SNMPSettings pSNMP, string[] pOID, ref string[] pOIDValue)
        {
            // Cleared per request, so after a get only its own diagnostics and those of later sets
            // remain.
            gTrapMessage = "";
            try
            {
                int tsnmpport = 0;
                try
                {
                    // Non-numeric port text is logged and leaves 0, which the check below
                    // replaces.
                    tsnmpport = Convert.ToInt32(pSNMP.SNMPPort);
                }
                catch (Exception eLog)
                {
                    m_logger.TraceError(eLog.ToString());
                }
                // Out-of-range ports fall back to 161, e.g. "", "0", "-5" and "65535" all give
                // 161, while "1161" is used as given.
                if (tsnmpport <= 0 || tsnmpport >= 65535)
                {
                    tsnmpport = 161;
                }
                // 2,000 ms timeout and 1 retry per request.
                UdpTarget target = new UdpTarget((IPAddress)new IpAddress(pSNMP.HostName), tsnmpport, 2000, 1);

                // Pdu class used for all requests
                Pdu pdu = new Pdu(PduType.Get);
                // Varbinds are added in array order, which the positional read-back relies on.
                for (int index = 0; index < pOID.Length; index++)
                {
                    pdu.VbList.Add(pOID[index]);
                }

                // Write position into pOIDValue, advanced once per reply varbind.
                int tIndex = 0;
                // Versions 1 and 2 authenticate with the read community; an OptionVersion outside
                // 1 to 3 sends nothing and the values stay as the caller set them.
                if (pSNMP.OptionVersion == 1)
                {
                    // Make SNMP request out of Pdu and an Agent parameters class
                    AgentParameters param = new AgentParameters(new OctetString(pSNMP.ReadCommunity));
                    // Set SNMP version to 1
                    param.Version = SnmpVersion.Ver1;

                    // Make SNMP request
                    SnmpV1Packet result = (SnmpV1Packet)target.Request(pdu, param);
                    // If result is null then agent didn't reply or we couldn't parse the reply.
                    if (result != null)
                    {
                        // ErrorStatus other then 0 is an error returned by 
                        // the Agent - see SnmpConstants for error definitions
                        if (result.Pdu.ErrorStatus != 0)
                        {
                            // agent reported an error with the request
                            gTrapMessage = gTrapMessage + "Error in SNMP reply. Error" + result.Pdu.ErrorStatus.ToString() + result.Pdu.ErrorIndex.ToString() + "\r\n";
                        }
                        else
                        {
                            // Reply variables are returned in the same order as they were added
                            //  to the VbList
                            foreach (Vb vb in result.Pdu.VbList)
                            {
                                // Each reply varbind is also logged to gTrapMessage as OID, type
                                // name and value.
                                gTrapMessage = gTrapMessage + " " + vb.Oid.ToString() + " " + SnmpConstants.GetTypeName(vb.Value.Type) + " " + vb.Value.ToString() + "\r\n";
                                string tOIDValue = vb.Value.ToString();
                                // A value whose text contains "No-Such-Object" is stored as an
                                // empty string, so missing fields read like unanswered ones.
                                if (tOIDValue.Contains("No-Such-Object"))
                                {
                                    tOIDValue = "";
                                }
                                // Positional: the n-th reply varbind fills slot n.
                                pOIDValue[tIndex++] = tOIDValue;
                            }
                        }
                    }
                    else
                    {
                        // A null result leaves pOIDValue unchanged; a request that throws instead
                        // goes to the catch at the end, with the same effect.
                        gTrapMessage += "No response received from SNMP agent.";
                    }
                }
                else if (pSNMP.OptionVersion == 2)
                {
                    // Make SNMP request out of Pdu and an Agent parameters class
                    AgentParameters param = new AgentParameters(new OctetString(pSNMP.ReadCommunity));
                    // Set SNMP version to 2
                    param.Version = SnmpVersion.Ver2;

                    // Make SNMP request
                    SnmpV2Packet result = (SnmpV2Packet)target.Request(pdu, param);
                    // If result is null then agent didn't reply or we couldn't parse the reply.
                    if (result != null)
                    {
                        // ErrorStatus other then 0 is an error returned by 
                        // the Agent - see SnmpConstants for error definitions
                        if (result.Pdu.ErrorStatus != 0)
                        {
                            // agent reported an error with the request
                            gTrapMessage = gTrapMessage + "Error in SNMP reply. Error" + result.Pdu.ErrorStatus.ToString() + result.Pdu.ErrorIndex.ToString() + "\r\n";
                        }
                        else
                        {
                            // Reply variables are returned in the same order as they were added
                            //  to the VbList
                            foreach (Vb vb in result.Pdu.VbList)
                            {
                                gTrapMessage = gTrapMessage + " " + vb.Oid.ToString() + " " + SnmpConstants.GetTypeName(vb.Value.Type) + " " + vb.Value.ToString() + "\r\n";
                                string tOIDValue = vb.Value.ToString();
                                if(tOIDValue.Contains("No-Such-Object"))
                                {
                                    tOIDValue = "";
                                }
                                pOIDValue[tIndex++] = tOIDValue;
                                
                            }
                        }
                    }
                    else
                    {
                        gTrapMessage += "No response received from SNMP agent.";
                    }
                }
                else if (pSNMP.OptionVersion == 3)
                {
                    // Version 3 first runs discovery to learn the agent's engine id, then sets MD5
                    // authentication and DES privacy with PasswordMD5 and PasswordDES; a failed
                    // discovery closes the target and returns with no values.
                    SecureAgentParameters param = new SecureAgentParameters();
                    // Try to discover the engine id from the agent
                    if (!target.Discovery(param))
                    {
                        Console.WriteLine("Discovery failed. Unable to continue...");
                        target.Close();
                        return;
                    }

                    // Authoritative engine is determined from the agent response to the discovery(initial) request
                    param.authPriv(pSNMP.UseName, AuthenticationDigests.MD5, pSNMP.PasswordMD5, PrivacyProtocols.DES, pSNMP.PasswordDES); 

                    // Make SNMP request
                    SnmpV3Packet result = (SnmpV3Packet)target.Request(pdu, param);

                    // If result is null then agent didn't reply or we couldn't parse the reply.
                    if (result != null)
                    {
                        // When performing SNMP v3 discovery, report is returned instead of a response
                        // It contains error code results of the discovery
                        if (result.ScopedPdu.Type == PduType.Report)
                        {
                            // A Report PDU in place of a response, for example when the user or
                            // keys are rejected, is logged and no values are stored.
                            gTrapMessage += "SNMPv3 report:";
                            foreach (Vb vb in result.ScopedPdu.VbList)
                            {
                                gTrapMessage = gTrapMessage + " " + vb.Oid.ToString() + " " + SnmpConstants.GetTypeName(vb.Value.Type) + " " + vb.Value.ToString() + "\r\n";
                            }
                        }
                        else
                        {

                            // Only an error-free response fills pOIDValue.
                            if (result.ScopedPdu.ErrorStatus == 0)
                            {
                                // Reply variables are returned in the same order as they were added to the VbList
                                foreach (Vb vb in result.ScopedPdu.VbList)
                                {
                                    gTrapMessage = gTrapMessage + " " + vb.Oid.ToString() + " " + SnmpConstants.GetTypeName(vb.Value.Type) + " " + vb.Value.ToString() + "\r\n";
                                    string tOIDValue = vb.Value.ToString();
                                    if (tOIDValue.Contains("No-Such-Object"))
                                    {
                                        tOIDValue = "";
                                    }
                                    pOIDValue[tIndex++] = tOIDValue;
                                }

                            }
                            else
                            {
                                // Agent error: logged with its message, status and index; the
                                // values stay unchanged.
                                gTrapMessage = gTrapMessage + "SNMPError:" + SnmpError.ErrorMessage(result.ScopedPdu.ErrorStatus) + " " + result.ScopedPdu.ErrorStatus.ToString() + " " + result.ScopedPdu.ErrorIndex.ToString() + "\r\n";
                            }
                        }
                    }
                }
                // Closes the UDP target after any version branch that runs to its end.
                target.Close();
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Sends one SET of a single OID with pOIDNewValue, using the same port rule and version
        /// choice as the get helper; results and errors are appended to gTrapMessage, which this
        /// method doesn't clear.
        /// </summary>
        void set_SNMP_V1_2C_3_data(SNMPSettings pSNMP, string pOID, string pOIDNewValue)
        {
            try
            {
                int tsnmpport = 0;
                try
                {
                    tsnmpport = Convert.ToInt32(pSNMP.SNMPPort);
                }
                catch (Exception eLog)
                {
                    m_logger.TraceError(eLog.ToString());
                }
                // Same fallback as the get helper: anything outside 1 to 65534 becomes 161.
                if (tsnmpport <= 0 || tsnmpport >= 65535)
                {
                    tsnmpport = 161;
                }
                UdpTarget target = new UdpTarget((IPAddress)new IpAddress(pSNMP.HostName), tsnmpport, 2000, 1);

                // Pdu class used for all requests - Set creates new SetRequest-PDU for updating OID on the agent
                Pdu set_pdu = new Pdu(PduType.Set);
                // The value is always sent as an OctetString, whatever type the object has.
                set_pdu.VbList.Add(new Oid(pOID), new OctetString(pOIDNewValue));

                // Versions 1 and 2 use the write community, not the read community the get helper
                // uses.
                if (pSNMP.OptionVersion == 1)
                {
                    // Make SNMP request out of Pdu, IP address and various agent parameters.
                    AgentParameters agentParameters = new AgentParameters(SnmpVersion.Ver1, new OctetString(pSNMP.WriteCommunity));

                    //this is our response packet - cast response to a SnmpPacket
                    SnmpV1Packet v1_result;

                    //surround request with a try-catch in case of response timeout or agents unreachable exceptions
                    try { v1_result = target.Request(set_pdu, agentParameters) as SnmpV1Packet; }
                    catch (System.Exception e)
                    {
                        // An exception from Request is logged to gTrapMessage, the target is
                        // closed, and the method returns.
                        gTrapMessage = gTrapMessage + string.Format("Request failed with exception: {0}", e.Message) + "\r\n";

                        //cleanup
                        target.Close();
                        return;
                    }

                    //did we get a response from the request( command succeeded )
                    if (v1_result == null) gTrapMessage += string.Format("Error in sending SNMP request.") + "\r\n";

                    //was there an error returned from command
                    else if (v1_result.Pdu.ErrorStatus != 0)
                    {
                        //display error info returned from agent
                        gTrapMessage = gTrapMessage + string.Format("SNMP agent returned ErrorStatus {0} on index {1}", v1_result.Pdu.ErrorStatus, v1_result.Pdu.ErrorIndex) + "\r\n";
                    }
                    //command succeeded
                    else
                    {
                        // A successful v1 set echoes the first varbind of the response.
                        gTrapMessage = gTrapMessage + string.Format("Agent response {0}: {1}", v1_result.Pdu[0].Oid.ToString(), v1_result.Pdu[0].Value.ToString()) + "\r\n";
                    }
                }
                else if (pSNMP.OptionVersion == 2)
                {
                    // Make SNMP request out of Pdu, IP address and various agent parameters.
                    AgentParameters agentParameters = new AgentParameters(SnmpVersion.Ver2, new OctetString(pSNMP.WriteCommunity));

                    //this is our response packet - cast response to a SnmpPacket
                    SnmpV2Packet v2_result;

                    //surround request with a try-catch in case of response timeout or agents unreachable exceptions
                    try { v2_result = target.Request(set_pdu, agentParameters) as SnmpV2Packet; }
                    catch (System.Exception e)
                    {
                        gTrapMessage = gTrapMessage + string.Format("Request failed with exception: {0}", e.Message) + "\r\n";

                        //cleanup
                        target.Close();

                        //we're done here
                        return;
                    }

                    //did we get a response from the request( command succeeded )
                    if (v2_result == null) gTrapMessage += string.Format("Error in sending SNMP request.") + "\r\n";

                    //was there an error returned from command
                    else if (v2_result.Pdu.ErrorStatus != 0)
                    {
                        //display error info returned from agent
                        gTrapMessage = gTrapMessage + string.Format("SNMP agent returned ErrorStatus {0} on index {1}", v2_result.Pdu.ErrorStatus, v2_result.Pdu.ErrorIndex) + "\r\n";
                    }
                    //command succeeded
                    else
                    {
                        // A successful v2 set echoes the first varbind the same way.
                        gTrapMessage = gTrapMessage + string.Format("Agent response {0}: {1}", v2_result.Pdu[0].Oid.ToString(), v2_result.Pdu[0].Value.ToString()) + "\r\n";
                    }
                }
                else if (pSNMP.OptionVersion == 3)
                {
                    SecureAgentParameters param = new SecureAgentParameters();
                    // As in the get helper, version 3 starts with discovery, and a failure closes
                    // the target and returns without sending.
                    if (!target.Discovery(param))
                    {
                        Console.WriteLine("Discovery failed. Unable to continue...");
                        target.Close();
                        return;
                    }
                    // The keys come from PasswordMD5 and PasswordDES, which GetSNMPSettingList
                    // fills from one V3 password.
                    param.authPriv(pSNMP.UseName, AuthenticationDigests.MD5, pSNMP.PasswordMD5, PrivacyProtocols.DES, pSNMP.PasswordDES);

                    //this is our response packet - cast response to a SnmpPacket
                    SnmpV3Packet result;

                    //surround request with a try-catch in case of response timeout or agents unreachable exceptions
                    try { result = (SnmpV3Packet)target.Request(set_pdu, param); }
                    catch (System.Exception e)
                    {
                        // Unlike the v1 and v2 branches, a request exception here doesn't return:
                        // result becomes null, the message is appended without a line break, and
                        // the target is closed below.
                        gTrapMessage = gTrapMessage + "Error: " + e.Message;
                        result = null;
                    }

                    if (result != null)
                    {
                        // When performing SNMP v3 discovery, report is returned instead of a response
                        // It contains error code results of the discovery
                        if (result.ScopedPdu.Type == PduType.Report)
                        {
                            // A Report PDU, such as one for a rejected user, is logged varbind by
                            // varbind.
                            gTrapMessage += "SNMPv3 report:";
                            foreach (Vb vb in result.ScopedPdu.VbList)
                            {
                                gTrapMessage = gTrapMessage + " " + vb.Oid.ToString() + " " + SnmpConstants.GetTypeName(vb.Value.Type) + " " + vb.Value.ToString() + "\r\n";
                            }
                        }
                        else
                        {
                            if (result.ScopedPdu.ErrorStatus == 0)
                            {
                                // Reply variables are returned in the same order as they were added to the VbList
                                foreach (Vb vb in result.ScopedPdu.VbList)
                                {
                                    gTrapMessage = gTrapMessage + " " + vb.Oid.ToString() + " " + SnmpConstants.GetTypeName(vb.Value.Type) + " " + vb.Value.ToString() + "\r\n";
                                }
                            }
                            else
                            {
                                // Agent error text, status and index.
                                gTrapMessage = gTrapMessage + " " + SnmpError.ErrorMessage(result.ScopedPdu.ErrorStatus) + " " + result.ScopedPdu.ErrorStatus.ToString() + " " + result.ScopedPdu.ErrorIndex.ToString() + "\r\n";
                            }
                        }
                    }
                }
                target.Close();
            }

            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Appends 34 display rows for one power device: the netlink's Time first, then the device
        /// fields in display order, which differs from OID order (Version is row 4 here but field
        /// 26 on the device). Index counts from 1 within this call, not from the list's current
        /// size.
        /// </summary>
        public void Park_FPData(ref List<ParameterData> pDataList, NetLinkData pNetLinkdata, FPData pdata)
        {
            try
            {
                ParameterData tmp_data = new ParameterData();
                int pIndex = 0;
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Time";
                tmp_data.Value = pNetLinkdata.Time;
                // The timestamp row uses the netlink's Time; the device's own Time field isn't
                // shown.
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "DeviceID";
                tmp_data.Value = pdata.DeviceID;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ModelNumber";
                tmp_data.Value = pdata.ModelNumber;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Version";
                tmp_data.Value = pdata.Version;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "SystemFaultStatus";
                tmp_data.Value = pdata.SystemFaultStatus;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ACFaultStatus";
                tmp_data.Value = pdata.ACFaultStatus;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "FAIStatus";
                tmp_data.Value = pdata.FAIStatus;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "OutputLatchingOnFAI";
                tmp_data.Value = pdata.OutputLatchingOnFAI;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                // Labels carry the unit for the grid; the values themselves are the raw strings
                // read from the device.
                tmp_data.Parameter = "ACInputVoltage (VDC)";
                tmp_data.Value = pdata.ACInputVoltage;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "OutputVoltage (VDC)";
                tmp_data.Value = pdata.OutputVoltage;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "OutputCurrent (Amp)";
                tmp_data.Value = pdata.OutputCurrent;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryVoltage (VDC)";
                tmp_data.Value = pdata.BatteryVoltage;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryChargeCurrent (Amp)";
                tmp_data.Value = pdata.BatteryChargeCurrent;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryFaultDetect";
                tmp_data.Value = pdata.BatteryFaultDetect;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "TotalPowerUpTime (Hours)";
                tmp_data.Value = pdata.TotalPowerUpTime;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryInstalledTime (Hours)";
                tmp_data.Value = pdata.BatteryInstalledTime;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "NumberOfACFaultDetected";
                tmp_data.Value = pdata.NumberOfACFaultDetected;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "NumberOfSystemFaultDetected";
                tmp_data.Value = pdata.NumberOfSystemFaultDetected;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RatedBatteryLife (Years)";
                tmp_data.Value = pdata.RatedBatteryLife;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RatedCapacity (A-Hour)";
                tmp_data.Value = pdata.RatedCapacity;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryStateOfCharge (%)";
                tmp_data.Value = pdata.BatteryStateOfCharge;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryStatus";
                tmp_data.Value = pdata.BatteryStatus;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryTestStatus";
                tmp_data.Value = pdata.BatteryTestStatus;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryLastTestDate";
                tmp_data.Value = pdata.BatteryLastTestDate;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryLastTestDischargeTime";
                tmp_data.Value = pdata.BatteryLastTestDischargeTime;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RepeatTestInterval (Days)";
                tmp_data.Value = pdata.RepeatTestInterval;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "SystemFaultDescription";
                tmp_data.Value = pdata.SystemFaultDescription;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryTestsPerformed";
                tmp_data.Value = pdata.BatteryTestsPerformed;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryTestsFailed";
                tmp_data.Value = pdata.BatteryTestsFailed;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RequiredBatteryRuntime (Hours)";
                tmp_data.Value = pdata.RequiredBatteryRuntime;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ActualStandby (Hours)";
                tmp_data.Value = pdata.ActualStandby;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ResetOutput";
                tmp_data.Value = pdata.ResetOutput;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryScheduleTestDateTime";
                tmp_data.Value = pdata.BatteryScheduleTestDateTime;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "OutputResetDelay (Seconds)";
                tmp_data.Value = pdata.OutputResetDelay;
                pDataList.Add(tmp_data);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Appends nine editable rows, each with a hint in Desc; every row names a field that
        /// set_FPx_Data writes when its value is non-empty.
        /// </summary>
        public void Park_FPSet(ref List<ParameterData> pDataList, FPData pdata)
        {
            try
            {
                ParameterData tmp_data = new ParameterData();
                int pIndex = 0;

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryFaultDetect";
                tmp_data.Value = pdata.BatteryFaultDetect;
                tmp_data.Desc = "Active or Inactive for Battery Fault Detect. For AQL/FPV.";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryTestStatus";
                tmp_data.Value = pdata.BatteryTestStatus;
                tmp_data.Desc = "Battery discharge test status,Enter 'Testing' or 'Inactive'";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "BatteryScheduleTestDateTime";
                tmp_data.Value = pdata.BatteryScheduleTestDateTime;
                tmp_data.Desc = "e.g. Enter '2020-01-01 23:01:59' to configure Battery Schedule Test DateTime";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RepeatTestInterval (Days)";
                tmp_data.Value = pdata.RepeatTestInterval;
                tmp_data.Desc = "Repeat Test Interval (Days) for Battery Schedule Test DateTime";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RatedBatteryLife (Years)";
                tmp_data.Value = pdata.RatedBatteryLife;
                tmp_data.Desc = "FPO battery lifetime.";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RatedCapacity (A-Hour)";
                tmp_data.Value = pdata.RatedCapacity;
                tmp_data.Desc = "Battery capacity.";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "RequiredBatteryRuntime (Hours)";
                tmp_data.Value = pdata.RequiredBatteryRuntime;
                tmp_data.Desc = "Required Battery Runtime.";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "OutputResetDelay (Seconds)";
                tmp_data.Value = pdata.OutputResetDelay;
                tmp_data.Desc = "Output Reset Delay Seconds for AQL/FPV-G2/FPG/FPO-G2.";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ResetOutput";
                tmp_data.Value = pdata.ResetOutput;
                tmp_data.Desc = "Enter 'Active' to reset output for AQL/FPV-G2/FPG/FPO-G2.";
                pDataList.Add(tmp_data);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Appends display rows for the netlink unit: 15 rows, 16 or 17 when CurrentSense3 or
        /// CurrentSense4 has text.
        /// </summary>
        public void Park_NetLinkData(ref List<ParameterData> pDataList, NetLinkData pdata)
        {
            try
            {
                ParameterData tmp_data = new ParameterData();
                int pIndex = 0;
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Time";
                tmp_data.Value = pdata.Time;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "SiteID";
                tmp_data.Value = pdata.SiteID;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Version";
                tmp_data.Value = pdata.Version;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Status";
                tmp_data.Value = pdata.Status;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CabinetInternalTemperature";
                tmp_data.Value = pdata.CabinetInternalTemperature;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CurrentSense1 (Amp)";
                tmp_data.Value = pdata.CurrentSense1;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CurrentSense2 (Amp)";
                tmp_data.Value = pdata.CurrentSense2;
                pDataList.Add(tmp_data);

                // Empty sensor values are left out and the following rows move up; e.g. with both
                // empty, ExternalTemperature is row 8 instead of row 10. A null value throws here,
                // and the catch leaves the first seven rows.
                if (pdata.CurrentSense3.Length > 0)
                {
                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "CurrentSense3 (Amp)";
                    tmp_data.Value = pdata.CurrentSense3;
                    pDataList.Add(tmp_data);
                }
                if (pdata.CurrentSense4.Length > 0)
                {
                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "CurrentSense4 (Amp)";
                    tmp_data.Value = pdata.CurrentSense4;
                    pDataList.Add(tmp_data);
                }
                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ExternalTemperature";
                tmp_data.Value = pdata.ExternalTemperature;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ADC1Reading (VDC)";
                tmp_data.Value = pdata.ADC1Reading;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "ADC2Reading (VDC)";
                tmp_data.Value = pdata.ADC2Reading;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Event1";
                tmp_data.Value = pdata.Event1;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CNTRL1";
                tmp_data.Value = pdata.CNTRL1;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CNTRL2";
                tmp_data.Value = pdata.CNTRL2;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "NextServicedue";
                tmp_data.Value = pdata.NextServicedue;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "DeviceDetectCnt";
                tmp_data.Value = pdata.DeviceDetectCnt;
                pDataList.Add(tmp_data);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Parses the device's time text in a fixed en-US pattern: abbreviated weekday and month,
        /// day of month with one or two digits, four-digit year and 24-hour time.
        /// </summary>
        public DateTime TranS_Time(string pTime)
        {
            // Returned as is on failure, so unparsable text gives DateTime.MinValue, the start of
            // year 1.
            DateTime tTime = new DateTime();
            try
            {
                IFormatProvider culture = CultureInfo.CreateSpecificCulture("en-US");
                string formatTime = "ddd MMM d yyyy HH:mm:ss";    //Ex:"Sun May 24 2020 00:57:55""ddd MMM d yyyy HH:mm:ss"
                // ParseExact also checks that the weekday name agrees with the date, so a
                // mismatched weekday fails like any other format error; Trim allows surrounding
                // spaces.
                tTime = DateTime.ParseExact(pTime.Trim(), formatTime, culture);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
            return tTime;
        }

        /// <summary>
        /// Stores one netlink reading as a database row; returns without writing when the SQL
        /// target, the host, the HTTPS port or the reading's Time is empty, or when SQL login is
        /// chosen with no account.
        /// </summary>
        public void Park_NetLinkSQL(SNMPSettings pSNMP, NetLinkData pdata)
        {
            try
            {
                if (pSNMP.SQLServer.Length == 0 || pSNMP.SQLDatabase.Length == 0 || pSNMP.SQLPath.Length == 0)
                {
                    return;
                }
                if (pSNMP.HostName.Length == 0 || pSNMP.HTTPSPort.Length == 0 || pdata.Time.Length == 0)
                {
                    return;
                }
                // Any authentication text containing "SQL" means SQL login, which needs an
                // account; anything else is taken as Windows authentication.
                if (pSNMP.SQLAuthentication.Contains("SQL") && pSNMP.SQLAccount.Length == 0)
                {
                    return;
                }

                MCU_ManageClass tMCU_Manage = new MCU_ManageClass();
                // The row key is "host:port", the same form the scan loop and display page use.
                tMCU_Manage.Address = pSNMP.HostName + ":" + pSNMP.HTTPSPort;
                tMCU_Manage.GUID = pSNMP.EntityGuid;
                // A Time that fails to parse is still stored, with DateTime.MinValue next to the
                // raw text in DateTimeString.
                tMCU_Manage.DateTime = TranS_Time(pdata.Time);
                tMCU_Manage.DateTimeString = pdata.Time;
                tMCU_Manage.Status = pdata.Status;
                tMCU_Manage.Version = pdata.Version;
                // CabinetInternalTemperature is stored under EnclosureTemperature.
                tMCU_Manage.EnclosureTemperature = pdata.CabinetInternalTemperature;
                tMCU_Manage.ExternalTemperature = pdata.ExternalTemperature;
                tMCU_Manage.CurrentSense1 = pdata.CurrentSense1;
                tMCU_Manage.CurrentSense2 = pdata.CurrentSense2;
                tMCU_Manage.ADC1Reading = pdata.ADC1Reading;
                tMCU_Manage.ADC2Reading = pdata.ADC2Reading;
                tMCU_Manage.ExternalEvent = pdata.Event1;
                tMCU_Manage.Control1 = pdata.CNTRL1;
                tMCU_Manage.Control2 = pdata.CNTRL2;
                tMCU_Manage.SystemVersion = "";             //Not Used
                tMCU_Manage.CurrentSense3 = pdata.CurrentSense3;
                tMCU_Manage.CurrentSense4 = pdata.CurrentSense4;
                tMCU_Manage.GroupName = "";                 //Not Used
                tMCU_Manage.DeviceDetectCnt = pdata.DeviceDetectCnt;
                tMCU_Manage.NextServiceDue = pdata.NextServicedue;
                tMCU_Manage.SiteID = pdata.SiteID;

                DatabaseOperationClass tDatabase = new DatabaseOperationClass();
                // The mode argument is 1 for SQL login and 0 otherwise; account and password are
                // passed in both cases.
                if (pSNMP.SQLAuthentication.Contains("SQL"))
                {
                    tDatabase.setDatabaseConnectionInformation(pSNMP.SQLServer, 1, pSNMP.SQLAccount, pSNMP.SQLPassword, pSNMP.SQLDatabase);     //USE SQL Account
                }
                else
                {
                    tDatabase.setDatabaseConnectionInformation(pSNMP.SQLServer, 0, pSNMP.SQLAccount, pSNMP.SQLPassword, pSNMP.SQLDatabase);     //USE Windows Authentication
                }
                // Database and table creation are called before every insert, with the SQLPath
                // text that GetSNMPSettingList leaves ending in a backslash.
                tDatabase.createDataBase(pSNMP.SQLDatabase, pSNMP.SQLPath);
                tDatabase.createMCU_ManageTable();
                tDatabase.addMCU_Manage(tMCU_Manage);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Stores one power device reading in the table for slot pIndex, with the same guards as
        /// Park_NetLinkSQL except that an empty HTTPS port is allowed, which gives an address like
        /// "host:".
        /// </summary>
        public void Park_FPxSQL(int pIndex, SNMPSettings pSNMP, NetLinkData pNetLinkdata, FPData pdata)
        {
            try
            {
                if (pSNMP.SQLServer.Length == 0 || pSNMP.SQLDatabase.Length == 0 || pSNMP.SQLPath.Length == 0)
                {
                    return;
                }
                if (pSNMP.HostName.Length == 0 || pNetLinkdata.Time.Length == 0)
                {
                    return;
                }
                if (pSNMP.SQLAuthentication.Contains("SQL") && pSNMP.SQLAccount.Length == 0)
                {
                    return;
                }
                FP_ManageClass tFP_Manage = new FP_ManageClass();
                tFP_Manage.Address = pSNMP.HostName + ":" + pSNMP.HTTPSPort;
                tFP_Manage.GUID = pSNMP.EntityGuid;
                // The row time is the netlink's Time, parsed the same way.
                tFP_Manage.DateTime = TranS_Time(pNetLinkdata.Time);
                tFP_Manage.DateTimeString = pNetLinkdata.Time;
                tFP_Manage.ModelNumber = pdata.ModelNumber;
                tFP_Manage.Version = pdata.Version;
                tFP_Manage.SystemFaultStatus = pdata.SystemFaultStatus;
                tFP_Manage.SystemFaultDescription = pdata.SystemFaultDescription;
                tFP_Manage.AC_FaultStatus = pdata.ACFaultStatus;
                tFP_Manage.FAI_Status = pdata.FAIStatus;
                tFP_Manage.OutputLatchingOnFAI = pdata.OutputLatchingOnFAI;
                tFP_Manage.OutputVoltage = pdata.OutputVoltage;
                tFP_Manage.OutputCurrent = pdata.OutputCurrent;
                tFP_Manage.InputAC_Voltage = pdata.ACInputVoltage;
                tFP_Manage.BatteryVoltage = pdata.BatteryVoltage;
                tFP_Manage.BatteryChargeCurrent = pdata.BatteryChargeCurrent;
                tFP_Manage.BatteryFaultDetect = pdata.BatteryFaultDetect;
                tFP_Manage.TotalPowerUpTime = pdata.TotalPowerUpTime;
                tFP_Manage.BatteryInstalledTime = pdata.BatteryInstalledTime;
                tFP_Manage.NumberOfAC_FaultDetected = pdata.NumberOfACFaultDetected;
                tFP_Manage.NumberOfSystemFaultDetected = pdata.NumberOfSystemFaultDetected;
                tFP_Manage.RatedBatteryLife = pdata.RatedBatteryLife;
                // Several fields change names on the way into the record: RatedCapacity to
                // RatedBatteryCapacity, BatteryLastTestDischargeTime to BatteryLastTestTime,
                // ResetOutput to ResetStatus; ActualStandby is not stored.
                tFP_Manage.RatedBatteryCapacity = pdata.RatedCapacity;
                tFP_Manage.BatteryStateOfCharge = pdata.BatteryStateOfCharge;
                tFP_Manage.BatteryStatus = pdata.BatteryStatus;
                tFP_Manage.BatteryTestStatus = pdata.BatteryTestStatus;
                tFP_Manage.BatteryLastTestDate = pdata.BatteryLastTestDate;
                tFP_Manage.BatteryLastTestTime = pdata.BatteryLastTestDischargeTime;
                tFP_Manage.BatteryRuntimeTestTotal = "";                                //Not used
                tFP_Manage.RepeatTestInterval = pdata.RepeatTestInterval;
                tFP_Manage.BatteryTestsPerformed = pdata.BatteryTestsPerformed;
                tFP_Manage.BatteryTestsFailed = pdata.BatteryTestsFailed;
                tFP_Manage.RequiredBatteryRuntime = pdata.RequiredBatteryRuntime;
                tFP_Manage.RequiredActualStandby = "";                                  //Not used
                tFP_Manage.ResetStatus = pdata.ResetOutput;
                tFP_Manage.BatteryScheduleTestDateTime = pdata.BatteryScheduleTestDateTime;
                tFP_Manage.OutputResetDelay = pdata.OutputResetDelay;

                DatabaseOperationClass tDatabase = new DatabaseOperationClass();
                if (pSNMP.SQLAuthentication.Contains("SQL"))
                {
                    tDatabase.setDatabaseConnectionInformation(pSNMP.SQLServer, 1, pSNMP.SQLAccount, pSNMP.SQLPassword, pSNMP.SQLDatabase);     //USE SQL Account
                }
                else
                {
                    tDatabase.setDatabaseConnectionInformation(pSNMP.SQLServer, 0, pSNMP.SQLAccount, pSNMP.SQLPassword, pSNMP.SQLDatabase);     //USE Windows Authentication
                }
                tDatabase.createDataBase(pSNMP.SQLDatabase, pSNMP.SQLPath);
                // Table creation and insert both take the slot index, so each device slot has its
                // own table.
                tDatabase.createFPxManageTable(pIndex);
                tDatabase.addFPxManage(pIndex, tFP_Manage);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Stores one eight-channel device reading in the table for slot pIndex, with the same
        /// guards as Park_FPxSQL.
        /// </summary>
        public void Park_M8xSQL(int pIndex, SNMPSettings pSNMP, NetLinkData pNetLinkdata, M8Data pdata)
        {
            try
            {
                if (pSNMP.SQLServer.Length == 0 || pSNMP.SQLDatabase.Length == 0 || pSNMP.SQLPath.Length == 0)
                {
                    return;
                }
                if (pSNMP.HostName.Length == 0 || pNetLinkdata.Time.Length == 0)
                {
                    return;
                }
                if (pSNMP.SQLAuthentication.Contains("SQL") && pSNMP.SQLAccount.Length == 0)
                {
                    return;
                }
                M8_ManageClass tM8_Manage = new M8_ManageClass();
                tM8_Manage.Address = pSNMP.HostName + ":" + pSNMP.HTTPSPort;
                tM8_Manage.GUID = pSNMP.EntityGuid;
                tM8_Manage.DateTime = TranS_Time(pNetLinkdata.Time);
                tM8_Manage.DateTimeString = pNetLinkdata.Time;
                tM8_Manage.Version = pdata.Version;
                tM8_Manage.VoltageLowerLimitPercent = pdata.VoltageLowerLimitPercent;
                tM8_Manage.VoltageUpperLimitPercent = pdata.VoltageUpperLimitPercent;
                tM8_Manage.CurrentLowerLimitPercent = pdata.CurrentLowerLimitPercent;
                tM8_Manage.CurrentUpperLimitPercent = pdata.CurrentUpperLimitPercent;
                tM8_Manage.Measurement = pdata.Measurement;
                // Copies channels 0 to 7 into the record's arrays; Description becomes
                // ZoneDescription, Status ZoneStatus, OutputLoadType ControlOutputType and Reset
                // ResetStatue.
                for (int index = 0; index < 8; index++)
                {
                    tM8_Manage.ZoneDescription[index] = pdata.Description[index];
                    tM8_Manage.Voltage[index] = pdata.Voltage[index];
                    tM8_Manage.Current[index] = pdata.Current[index];
                    tM8_Manage.Power[index] = pdata.Power[index];
                    tM8_Manage.PowerReady[index] = pdata.PowerReady[index];
                    tM8_Manage.ControlInput[index] = pdata.ControlInput[index];
                    tM8_Manage.FAI_State[index] = pdata.FAIState[index];
                    tM8_Manage.ZoneStatus[index] = pdata.Status[index];
                    tM8_Manage.ControlInputType[index] = pdata.CtlInputType[index];
                    tM8_Manage.ControlOutputType[index] = pdata.OutputLoadType[index];
                    tM8_Manage.UnlockOnFAI_Active[index] = pdata.UnlockOnFAIActivation[index];
                    tM8_Manage.UnlockOnAC_Loss[index] = pdata.UnlockOnAcLoss[index];
                    tM8_Manage.EmailAlertOnFault[index] = pdata.EmailAlertOnFault[index];
                    tM8_Manage.VolatgeLowerLimit[index] = pdata.VoltageLowerLimit[index];
                    tM8_Manage.VolatgeUpperLimit[index] = pdata.VoltageUpperLimit[index];
                    tM8_Manage.CurrentLowerLimit[index] = pdata.CurrentLowerLimit[index];
                    tM8_Manage.CurrentUpperLimit[index] = pdata.CurrentUpperLimit[index];
                    tM8_Manage.Enable[index] = pdata.Enable[index];
                    tM8_Manage.ResetStatue[index] = pdata.Reset[index];
                }

                DatabaseOperationClass tDatabase = new DatabaseOperationClass();
                if (pSNMP.SQLAuthentication.Contains("SQL"))
                {
                    tDatabase.setDatabaseConnectionInformation(pSNMP.SQLServer, 1, pSNMP.SQLAccount, pSNMP.SQLPassword, pSNMP.SQLDatabase);     //USE SQL Account
                }
                else
                {
                    tDatabase.setDatabaseConnectionInformation(pSNMP.SQLServer, 0, pSNMP.SQLAccount, pSNMP.SQLPassword, pSNMP.SQLDatabase);     //USE Windows Authentication
                }
                tDatabase.createDataBase(pSNMP.SQLDatabase, pSNMP.SQLPath);
                tDatabase.createM8_xManageTable(pIndex);
                tDatabase.addM8_xManage(pIndex, tM8_Manage);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Appends the two editable netlink rows, CNTRL1 and CNTRL2, the fields set_NetLink_Data
        /// writes.
        /// </summary>
        public void Park_NetLinkSet(ref List<ParameterData> pDataList, NetLinkData pdata)
        {
            try
            {
                ParameterData tmp_data = new ParameterData();
                int pIndex = 0;
                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CNTRL1";
                tmp_data.Value = pdata.CNTRL1;
                tmp_data.Desc = "NL4 Fault pin output status, set as ON will output low voltage, OFF will output high voltage.";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CNTRL2";
                tmp_data.Value = pdata.CNTRL2;
                tmp_data.Desc = "NL4 Fault pin output status, set as ON will output low voltage, OFF will output high voltage.";
                pDataList.Add(tmp_data);
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Appends 159 display rows: 7 device-wide rows (the netlink's Time, Version, four limit
        /// percents, Measurement) and 19 per channel for 8 channels.
        /// </summary>
        public void Park_M8Data(ref List<ParameterData> pDataList, NetLinkData pNetLinkdata, M8Data pdata)
        {
            try
            {
                ParameterData tmp_data = new ParameterData();
                int pIndex = 0;
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Time";
                tmp_data.Value = pNetLinkdata.Time;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Version";
                tmp_data.Value = pdata.Version;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "VoltageLowerLimitPercent (%)";
                tmp_data.Value = pdata.VoltageLowerLimitPercent;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "VoltageUpperLimitPercent (%)";
                tmp_data.Value = pdata.VoltageUpperLimitPercent;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CurrentLowerLimitPercent (%)";
                tmp_data.Value = pdata.CurrentLowerLimitPercent;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CurrentUpperLimitPercent (%)";
                tmp_data.Value = pdata.CurrentUpperLimitPercent;
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Measurement";
                tmp_data.Value = pdata.Measurement;
                pDataList.Add(tmp_data);

                // Row numbers run on across channels: channel 1's Description is row 8, and
                // channel 2's is row 27, eight plus 19.
                for (int index = 0; index < 8; index++)
                {
                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Description";
                    tmp_data.Value = pdata.Description[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Voltage (VDC)";
                    tmp_data.Value = pdata.Voltage[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Current (Amp)";
                    tmp_data.Value = pdata.Current[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Power (W)";
                    tmp_data.Value = pdata.Power[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " PowerReady";
                    tmp_data.Value = pdata.PowerReady[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " ControlInput";
                    tmp_data.Value = pdata.ControlInput[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " FAIState";
                    tmp_data.Value = pdata.FAIState[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Status";
                    tmp_data.Value = pdata.Status[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " CtlInputType";
                    tmp_data.Value = pdata.CtlInputType[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " OutputLoadType";
                    tmp_data.Value = pdata.OutputLoadType[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " UnlockOnFAIActivation";
                    tmp_data.Value = pdata.UnlockOnFAIActivation[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " UnlockOnAcLoss";
                    tmp_data.Value = pdata.UnlockOnAcLoss[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " EmailAlertOnFault";
                    tmp_data.Value = pdata.EmailAlertOnFault[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " VoltageLowerLimit (VDC)";
                    tmp_data.Value = pdata.VoltageLowerLimit[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " VoltageUpperLimit (VDC)";
                    tmp_data.Value = pdata.VoltageUpperLimit[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " CurrentLowerLimit (Amp)";
                    tmp_data.Value = pdata.CurrentLowerLimit[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " CurrentUpperLimit (Amp)";
                    tmp_data.Value = pdata.CurrentUpperLimit[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Enable";
                    tmp_data.Value = pdata.Enable[index];
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Reset";
                    tmp_data.Value = pdata.Reset[index];
                    pDataList.Add(tmp_data);
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Appends 103 editable rows: 7 device-wide and 12 per channel; All Channel Enable and All
        /// Channel Reset take pdata's AllChannelEnable and AllChannelReset.
        /// </summary>
        public void Park_M8Set(ref List<ParameterData> pDataList, M8Data pdata)
        {
            try
            {
                ParameterData tmp_data = new ParameterData();
                int pIndex = 0;

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "VoltageLowerLimitPercent (%)";
                tmp_data.Value = pdata.VoltageLowerLimitPercent;
                tmp_data.Desc = " 0-100 percentage";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "VoltageUpperLimitPercent (%)";
                tmp_data.Value = pdata.VoltageUpperLimitPercent;
                tmp_data.Desc = " 0-100 percentage";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CurrentLowerLimitPercent (%)";
                tmp_data.Value = pdata.CurrentLowerLimitPercent;
                tmp_data.Desc = " 0-100 percentage";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "CurrentUpperLimitPercent (%)";
                tmp_data.Value = pdata.CurrentUpperLimitPercent;
                tmp_data.Desc = " 0-100 percentage";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "Measurement";
                tmp_data.Value = pdata.Measurement;
                tmp_data.Desc = " enter 'Active' to start measurement";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "All Channel Enable";
                tmp_data.Value = pdata.AllChannelEnable;
                tmp_data.Desc = " 'Enabled' or 'Disabled'. This will control channel 1-8 enable state at same time!";
                pDataList.Add(tmp_data);

                tmp_data = new ParameterData();
                pIndex += 1;
                tmp_data.Index = pIndex.ToString();
                tmp_data.Parameter = "All Channel Reset";
                tmp_data.Value = pdata.AllChannelReset;
                tmp_data.Desc = " 'Active'. This will control channel 1-8 to reset at same time!";
                pDataList.Add(tmp_data);

                // Per channel: Description plus the eleven settable fields that set_M8x_Data
                // writes at fields 9 to 19; channel 2's Description is row 20.
                for (int index = 0; index < 8; index++)
                {
                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Description";
                    tmp_data.Value = pdata.Description[index];
                    tmp_data.Desc = "";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " CtlInputType";
                    tmp_data.Value = pdata.CtlInputType[index];
                    tmp_data.Desc = "-control Input Type, Normally Open, Normally Closed,Open Collector, Voltage, Disabled.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " OutputLoadType";
                    tmp_data.Value = pdata.OutputLoadType[index];
                    tmp_data.Desc = "-output load type, Maglock, Fail-safe Strike,Fail-secure Strike, Constant ON.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " UnlockOnFAIActivation";
                    tmp_data.Value = pdata.UnlockOnFAIActivation[index];
                    tmp_data.Desc = "-unlock on FAI Activation, Yes or No.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " UnlockOnAcLoss";
                    tmp_data.Value = pdata.UnlockOnAcLoss[index];
                    tmp_data.Desc = "-unlock on AC loss, Yes or No.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " EmailAlertOnFault";
                    tmp_data.Value = pdata.EmailAlertOnFault[index];
                    tmp_data.Desc = "-Email alert on Fault, Yes or No.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " VoltageLowerLimit (VDC)";
                    tmp_data.Value = pdata.VoltageLowerLimit[index];
                    tmp_data.Desc = "-voltage lower limit.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " VoltageUpperLimit (VDC)";
                    tmp_data.Value = pdata.VoltageUpperLimit[index];
                    tmp_data.Desc = "-voltage upper limit.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " CurrentLowerLimit (Amp)";
                    tmp_data.Value = pdata.CurrentLowerLimit[index];
                    tmp_data.Desc = "-current lower limit.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " CurrentUpperLimit (Amp)";
                    tmp_data.Value = pdata.CurrentUpperLimit[index];
                    tmp_data.Desc = "-current upper limit.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Enable";
                    tmp_data.Value = pdata.Enable[index];
                    tmp_data.Desc = " 'Enabled' or 'Disabled'.";
                    pDataList.Add(tmp_data);

                    tmp_data = new ParameterData();
                    pIndex += 1;
                    tmp_data.Index = pIndex.ToString();
                    tmp_data.Parameter = "Channel " + (index + 1).ToString() + " Reset";
                    tmp_data.Value = pdata.Reset[index];
                    tmp_data.Desc = " 'Active' to reset channel output.";
                    pDataList.Add(tmp_data);
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Copies the first setting whose host and HTTPS port equal pIP and pPort into psnmp and
        /// forces OptionVersion to 3; returns false when nothing matches or the chosen credentials
        /// are empty.
        /// </summary>
        public bool GetSNMPSetting_FromIP(ref SNMPSettings psnmp, string pIP, string pPort)
        {
            bool tfound = false;
            for (int index = 0; index < gSNMPSettingList.Count; index++)
            {
                // An empty host doesn't match any entry, so psnmp keeps the caller's values.
                if (pIP.Length > 0)
                {
                    if (gSNMPSettingList[index].HostName == pIP && gSNMPSettingList[index].HTTPSPort == pPort)
                    {
                        psnmp.HostName = gSNMPSettingList[index].HostName;
                        psnmp.EntityGuid = gSNMPSettingList[index].EntityGuid;
                        // Version 3 is set whatever the stored setting holds, so requests made
                        // with this copy take the v3 path.
                        psnmp.OptionVersion = 3;
                        psnmp.UseName = gSNMPSettingList[index].UseName;
                        psnmp.Password = gSNMPSettingList[index].Password;
                        psnmp.PasswordDES = gSNMPSettingList[index].PasswordDES;
                        psnmp.PasswordMD5 = gSNMPSettingList[index].PasswordMD5;
                        psnmp.DeviceType = gSNMPSettingList[index].DeviceType;
                        psnmp.SQLAccount = gSNMPSettingList[index].SQLAccount;
                        psnmp.SQLPassword = gSNMPSettingList[index].SQLPassword;
                        psnmp.SQLDatabase = gSNMPSettingList[index].SQLDatabase;
                        psnmp.SQLPath = gSNMPSettingList[index].SQLPath;
                        psnmp.SQLServer = gSNMPSettingList[index].SQLServer;
                        psnmp.SQLAuthentication = gSNMPSettingList[index].SQLAuthentication;
                        psnmp.SNMPPort = gSNMPSettingList[index].SNMPPort;
                        psnmp.HTTPSPort = gSNMPSettingList[index].HTTPSPort;
                        tfound = true;
                        break;
                    }
                }
            }
            // Checked even when nothing matched, against the caller's own psnmp values; empty
            // credentials show an error box on the calling thread and give false.
            if (psnmp.UseName.Length <= 0 || psnmp.Password.Length <= 0)
            {
                MessageBox.Show(pIP + " V3 username/password is empty, please use Config Tool to add NetLink with V3 username/password again!",
                "SNMP V3 user error",
                MessageBoxButton.OK, MessageBoxImage.Error);
                tfound = false;
            }
            return tfound;
        }

        /// <summary>
        /// Parses a device summary text into the FP and M8 counts of netlink slot pIndex, which
        /// Init_List must have allocated.
        /// </summary>
        public void Park_DeviceCount(int pIndex, string pValue)
        {
            try
            {
                // Splits on colons; a piece containing "FP" or "M8" is a label, and the next piece
                // holds its number. E.g. "FP: 2 M8: 1" gives pieces "FP", " 2 M8" and " 1": "FP"
                // reads 2 from " 2 M8", then " 2 M8", as an M8 label, reads 1 from " 1".
                string[] tPieces = pValue.Split(':');
                // Counts restart at zero on each call.
                gNetLinkConnectList[pIndex].FPXCount = 0;
                gNetLinkConnectList[pIndex].M8XCount = 0;
                if (tPieces.Length > 0)
                {
                    for (int index = 0; index < tPieces.Length; index++)
                    {
                        // FP is tested first, so a piece holding both labels counts only as FP.
                        if (tPieces[index].Contains("FP"))
                        {
                            // If a label sits in the last piece, index + 1 is past the end; the
                            // outer catch logs that and keeps the counts found so far.
                            string[] tTemp = tPieces[index + 1].Split(' ');
                            for (int i = 0; i < tTemp.Length; i++)
                            {
                                bool tbnumber = false;
                                int tnum = 0;
                                try
                                {
                                    // The first space-separated token that parses as an int is
                                    // taken; tokens such as "" or "M8" throw FormatException,
                                    // which is logged before the next token is tried.
                                    tnum = Convert.ToInt32(tTemp[i]);
                                    tbnumber = true;
                                }
                                catch (Exception eLog)
                                {
                                    m_logger.TraceError(eLog.ToString());
                                }
                                if (tbnumber == true)
                                {
                                    // Added rather than assigned, so repeated FP labels in one
                                    // string sum their numbers.
                                    gNetLinkConnectList[pIndex].FPXCount += tnum;
                                    break;
                                }
                            }
                        }
                        else if (tPieces[index].Contains("M8"))
                        {
                            string[] tTemp = tPieces[index + 1].Split(' ');
                            for (int i = 0; i < tTemp.Length; i++)
                            {
                                bool tbnumber = false;
                                int tnum = 0;
                                try
                                {
                                    tnum = Convert.ToInt32(tTemp[i]);
                                    tbnumber = true;
                                }
                                catch (Exception eLog)
                                {
                                    m_logger.TraceError(eLog.ToString());
                                }
                                if (tbnumber == true)
                                {
                                    gNetLinkConnectList[pIndex].M8XCount += tnum;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }

        /// <summary>
        /// Builds blank settings rows for the netlink at "host:port": the two netlink rows and, per
        /// device slot, FP rows for the first FPXCount slots and M8 rows for the next M8XCount
        /// slots, capped at slot 23.
        /// </summary>
        public void UpdateSet_FromIP(string pIPAddress)
        {
            try
            {
                // All set lists are reset first, so an unknown address or failed lookup leaves
                // them empty.
                gMCUSetList = new List<ParameterData>();
                for (int i = 0; i < 24; i++)
                {
                    gDevXSetList[i] = new List<ParameterData>();
                }

                if (pIPAddress.Length > 0)                  //Ex: 192.168.1.100:8443
                {
                    string tIP = "";
                    string tPort = "";
                    // Needs at least host and port; text without a colon leaves both empty, and
                    // the lookup below then fails.
                    string[] ipList = pIPAddress.Split(':');
                    if (ipList.Length >= 2)
                    {
                        tIP = ipList[0];
                        tPort = ipList[1];
                    }
                    SNMPSettings tsnmp = new SNMPSettings();
                    // Fails for an unknown address or empty v3 credentials, and then shows an
                    // error box.
                    if (GetSNMPSetting_FromIP(ref tsnmp, tIP, tPort))
                    {
                        bool tfound = false;
                        int index = 0;
                        string tgetIPPort = tIP + ":" + tPort;
                        // Searches all 512 slots by address text; a slot still null because
                        // Init_List has not run throws, and the catch below logs it.
                        for (index = 0; index < gNetLinkConnectList.Length; index++)
                        {
                            if (tgetIPPort == gNetLinkConnectList[index].NetLinkIP)
                            {
                                tfound = true;
                                break;
                            }
                        }
                        if (tfound == true)
                        {
                            FPData tfpdata = null;
                            M8Data tm8data = null;
                            //Update MCU Data
                            NetLinkData tNetLinkdata = new NetLinkData();
                            gMCUSetList = new List<ParameterData>();
                            // Rows come from new, empty data objects, so values are whatever those
                            // types start with; the result is a template for entry, not the
                            // device's current settings.
                            Park_NetLinkSet(ref gMCUSetList, tNetLinkdata);
                            // E.g. FPXCount 2 and M8XCount 3 fill slots 0 and 1 with FP rows and
                            // slots 2 to 4 with M8 rows; with FPXCount 30, FP rows stop at slot 23
                            // and the M8 loop, starting at 30, adds none.
                            for (int i = 0; i < gNetLinkConnectList[index].FPXCount && i < 24; i++)
                            {
                                tfpdata = new FPData();
                                gDevXSetList[i] = new List<ParameterData>();
                                Park_FPSet(ref gDevXSetList[i], tfpdata);
                            }
                            for (int i = gNetLinkConnectList[index].FPXCount; i < gNetLinkConnectList[index].M8XCount + gNetLinkConnectList[index].FPXCount && i < 24; i++)
                            {
                                tm8data = new M8Data();
                                gDevXSetList[i] = new List<ParameterData>();
                                Park_M8Set(ref gDevXSetList[i], tm8data);
                            }
                        }
                    }
                }
            }
            catch (Exception eLog)
            {
                m_logger.TraceError(eLog.ToString());
            }
        }
    }
}
