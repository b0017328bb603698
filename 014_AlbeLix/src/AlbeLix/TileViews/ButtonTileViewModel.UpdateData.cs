using System;
using System.Collections.Generic;

namespace AlbeLix.TileViews
{
    public sealed partial class ButtonTileViewModel
    {
        /// <summary>
        /// Poll step: reads one controller and its modules over SNMP, fills the display lists of its
        /// connection slot and stores the readings. Called by the scan thread and by the Data tab's
        /// refresh; pIP and pPort are the host and HTTPS port of the "host:port" display key.
        /// </summary>
        public void UpdateData_FromIP(string pIP, string pPort)
        {
            try
            {
                SNMPSettings tsnmp = new SNMPSettings();
                if (GetSNMPSetting_FromIP(ref tsnmp, pIP, pPort))
                {
                    bool tfound = false;
                    int index = 0;
                    string tgetIPPort = pIP + ":" + pPort;
                    // Same slot search as UpdateSet_FromIP; Update_IPDataList has set NetLinkIP.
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
                        //Update MCU Data
                        NetLinkData tNetLinkdata = new NetLinkData();
                        get_NetLink_Data(ref tNetLinkdata, tsnmp);
                        // The controller's DeviceDetectCnt text ("FP: 2 M8: 1") gives the module
                        // counts that decide the slots below and the tab names.
                        Park_DeviceCount(index, tNetLinkdata.DeviceDetectCnt);
                        // New lists are built and then swapped in, so a grid bound to the old list
                        // on the UI thread never sees a half-filled one.
                        List<ParameterData> tMCUDataList = new List<ParameterData>();
                        Park_NetLinkData(ref tMCUDataList, tNetLinkdata);
                        gArrayMCUDataList[index] = tMCUDataList;
                        Park_NetLinkSQL(tsnmp, tNetLinkdata);

                        // Device slots: power modules first, then M8 modules, capped at 24, as in
                        // UpdateSet_FromIP and Update_Data.
                        for (int i = 0; i < gNetLinkConnectList[index].FPXCount && i < 24; i++)
                        {
                            FPData tfpdata = new FPData();
                            get_FPx_Data(ref tfpdata, i, tsnmp);
                            List<ParameterData> tDevXDataList = new List<ParameterData>();
                            Park_FPData(ref tDevXDataList, tNetLinkdata, tfpdata);
                            gArrayDevXDataList[i, index] = tDevXDataList;
                            Park_FPxSQL(i, tsnmp, tNetLinkdata, tfpdata);
                        }
                        // The M8 module number restarts at 0 after the FP slots.
                        for (int i = gNetLinkConnectList[index].FPXCount; i < gNetLinkConnectList[index].M8XCount + gNetLinkConnectList[index].FPXCount && i < 24; i++)
                        {
                            int tM8Index = i - gNetLinkConnectList[index].FPXCount;
                            M8Data tm8data = new M8Data();
                            get_M8x_Data(ref tm8data, tM8Index, tsnmp);
                            List<ParameterData> tDevXDataList = new List<ParameterData>();
                            Park_M8Data(ref tDevXDataList, tNetLinkdata, tm8data);
                            gArrayDevXDataList[i, index] = tDevXDataList;
                            Park_M8xSQL(tM8Index, tsnmp, tNetLinkdata, tm8data);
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
