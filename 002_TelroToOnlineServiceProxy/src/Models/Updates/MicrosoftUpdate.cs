/*
 * Adds no members to Update; WindowsUpdate derives from it.
 */
using TelroTo.OnlineServiceProxy.Attributes;

namespace TelroTo.OnlineServiceProxy.Models.Updates
{
    public class MicrosoftUpdate : Update
    {
    }
}
