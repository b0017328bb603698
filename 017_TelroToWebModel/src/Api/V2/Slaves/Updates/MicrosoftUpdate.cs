/*
 * Memberless Update subclass without an UpdateType attribute; WindowsUpdate extends it.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    public class MicrosoftUpdate : Update
    {
    }
}
