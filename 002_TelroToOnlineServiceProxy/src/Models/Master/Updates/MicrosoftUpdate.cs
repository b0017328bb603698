/*
 * Master-side Microsoft update, adding nothing to the Update base.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public class MicrosoftUpdate: Update
    {
    }
}
