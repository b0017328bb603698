/*
 * Holds one snapshot of an eight-zone device: shared settings and limit percentages as single
 * strings, plus per-zone values as parallel string arrays of length 8, where one index refers to
 * the same zone in every array. The constructor fills every slot with an empty string, so unset
 * zone values read as "" instead of null. Valid zone indexes are 0 through 7; any other index
 * throws IndexOutOfRangeException.
 */
using System;
using System.Windows.Forms;


public class M8_ManageClass
{
    public DateTime DateTime;
    public string Address = "";
    public string GUID = "";
    public string DateTimeString = "";
    public string Version = "";
    public string VoltageLowerLimitPercent = "";
    public string VoltageUpperLimitPercent = "";
    public string CurrentLowerLimitPercent = "";
    public string CurrentUpperLimitPercent = "";
    public string Measurement = "";
    /// <summary>
    /// Each per-zone array is sized 8 to match the constructor's loop bound; if a size grew without
    /// the loop, the extra slots would stay null.
    /// </summary>
    public string[] ZoneDescription = new string[8];
    public string[] Voltage = new string[8];
    public string[] Current = new string[8];
    public string[] Power = new string[8];
    public string[] PowerReady = new string[8];
    public string[] ControlInput = new string[8];
    public string[] FAI_State = new string[8];
    public string[] ZoneStatus = new string[8];
    public string[] ControlInputType = new string[8];
    public string[] ControlOutputType = new string[8];
    public string[] UnlockOnFAI_Active = new string[8];
    public string[] UnlockOnAC_Loss = new string[8];
    public string[] EmailAlertOnFault = new string[8];
    public string[] VolatgeLowerLimit = new string[8];
    public string[] VolatgeUpperLimit = new string[8];
    public string[] CurrentLowerLimit = new string[8];
    public string[] CurrentUpperLimit = new string[8];
    public string[] Enable = new string[8];
    public string[] ResetStatue = new string[8];

    public M8_ManageClass()
    {
        // Runs after the field initializers have created the arrays, so each slot already exists
        // to be assigned.
        for (int i = 0; i < 8; i++) 
        {
            ZoneDescription[i] = "";
            Voltage[i] = "";
            Current[i] = "";
            Power[i] = "";
            PowerReady[i] = "";
            ControlInput[i] = "";
            FAI_State[i] = "";
            ZoneStatus[i] = "";
            ControlInputType[i] = "";
            ControlOutputType[i] = "";
            UnlockOnFAI_Active[i] = "";
            UnlockOnAC_Loss[i] = "";
            EmailAlertOnFault[i] = "";
            VolatgeLowerLimit[i] = "";
            VolatgeUpperLimit[i] = "";
            CurrentLowerLimit[i] = "";
            CurrentUpperLimit[i] = "";
            Enable[i] = "";
            ResetStatue[i] = "";
        }
    }

}
