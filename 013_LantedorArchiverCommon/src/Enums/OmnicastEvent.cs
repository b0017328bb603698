#nullable disable
namespace Lantedor.Archiver.Common.Enums;

/// <summary>
/// Events the archiver agents report; only the ones the role's code names are listed.
/// </summary>
public enum OmnicastEvent
{
    /// <summary>
    /// An agent found an expired file older than its retention allows.
    /// </summary>
    Application_TooOldExpiredFileFound
}
