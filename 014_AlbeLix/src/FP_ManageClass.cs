/*
 * Holds one snapshot of a device's status, faults, readings, battery data and test schedule as
 * public fields that callers read and write directly. Every field except DateTime is a string
 * initialized to "", so an unassigned value reads as empty rather than null. Nothing links
 * DateTime to DateTimeString, so callers keep the two consistent.
 */
using System;
using System.Windows.Forms;

public class FP_ManageClass
{

    /// <summary>
    /// Has no initializer, so it stays default(DateTime) until assigned.
    /// </summary>
    public DateTime DateTime;
    public string Address = "";
    public string GUID ="";
    public string DateTimeString = "";
    public string ModelNumber = "";
    public string Version = "";
    public string SystemFaultStatus = "";
    public string SystemFaultDescription = "";
    public string AC_FaultStatus = "";
    public string FAI_Status = "";
    public string OutputLatchingOnFAI = "";
    public string OutputVoltage = "";
    public string OutputCurrent = "";
    public string InputAC_Voltage="";
    public string BatteryVoltage = "";
    public string BatteryChargeCurrent = "";
    public string BatteryFaultDetect = "";
    public string TotalPowerUpTime = "";
    public string BatteryInstalledTime = "";
    public string NumberOfAC_FaultDetected = "";
    public string NumberOfSystemFaultDetected="";
    public string RatedBatteryLife = "";
    public string RatedBatteryCapacity = "";
    public string BatteryStateOfCharge = "";
    public string BatteryStatus = "";
    public string BatteryTestStatus = "";
    public string BatteryLastTestDate = "";
    public string BatteryLastTestTime = "";
    public string BatteryRuntimeTestTotal = "";
    public string RepeatTestInterval = "";
    public string BatteryTestsPerformed = "";
    public string BatteryTestsFailed = "";
    public string RequiredBatteryRuntime = "";
    public string RequiredActualStandby = "";
    public string ResetStatus = "";
    /// <summary>
    /// Date and time share one string here, whereas the last test result is split across two
    /// fields.
    /// </summary>
    public string BatteryScheduleTestDateTime = "";
    public string OutputResetDelay="";

}
