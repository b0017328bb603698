using Lantedor.Sentinel.DataModel.XmlBusinessObjects;

#nullable disable
namespace Lantedor.Archiver.Common.HealthMonitoring;

/// <summary>
/// XML data of an Application_TooOldExpiredFileFound event: the agent's retention settings and
/// by how many days the camera's oldest file exceeds its retention.
/// </summary>
public class XmlTooOldExpiredFileFoundEvent
{
    public int HoursBeforeExcessRetentionAreAccepted { get; set; }

    public int AllowedExcessRetentionHours { get; set; }

    public int DaysExceedsRetentionBy { get; set; }

    public static XmlTooOldExpiredFileFoundEvent Deserialize(string xml)
    {
        return (XmlTooOldExpiredFileFoundEvent) XmlBusinessObjectBase.Deserialize(xml, typeof (XmlTooOldExpiredFileFoundEvent), false);
    }
}
