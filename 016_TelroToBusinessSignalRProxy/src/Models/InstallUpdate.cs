/*
 * Update subtype picked by ClassName; InstallSecurityCenterUpdate extends it.
 */
namespace TelroTo.Business.SignalRProxy.Models
{
    public class InstallUpdate : Update
    {
    }
}
