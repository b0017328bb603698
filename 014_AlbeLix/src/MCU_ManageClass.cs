/*
 * Holds one snapshot of a controller's status, temperatures, current and ADC readings, control
 * states and site details as public string fields, each initialized to "" so unset values read as
 * empty rather than null, while DateTime has no initializer and keeps its default.
 */
using System;
using System.Windows.Forms;

public class MCU_ManageClass
{
    public DateTime DateTime;
    public string Address = "";
    public string GUID = "";
    public string DateTimeString = "";
    public string Status = "";
    public string Version = "";
    public string EnclosureTemperature = "";
    public string ExternalTemperature = "";
    public string CurrentSense1 = "";
    public string CurrentSense2 = "";
    public string ADC1Reading = "";
    public string ADC2Reading="";
    public string ExternalEvent = "";
    public string Control1 = "";
    public string Control2 = "";
    public string SystemVersion = "";
    public string CurrentSense3 = "";
    public string CurrentSense4 = "";
    public string GroupName = "";
    public string DeviceDetectCnt = "";
    public string NextServiceDue = "";
    public string SiteID = "";
}
