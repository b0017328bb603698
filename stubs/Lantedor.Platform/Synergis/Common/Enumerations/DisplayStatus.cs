// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.DisplayStatus; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DisplayStatus
    {
        Error,
        NotVisible,
        Success,
        Warning
    }
}
