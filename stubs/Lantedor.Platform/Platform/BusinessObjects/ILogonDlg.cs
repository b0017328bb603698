// Stand-in for the host's Lantedor.Platform.BusinessObjects.ILogonDlg; the host is not shipped.
namespace Lantedor.Platform.BusinessObjects
{
    public interface ILogonDlg
    {
    }
}
