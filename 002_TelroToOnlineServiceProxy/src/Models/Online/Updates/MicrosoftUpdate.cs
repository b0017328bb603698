/*
 * Online Microsoft update, adding nothing to the Update base.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class MicrosoftUpdate: Update
    {}
}
