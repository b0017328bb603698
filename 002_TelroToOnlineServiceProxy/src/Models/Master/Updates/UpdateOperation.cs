/*
 * Update steps, which here include Extract between Download and Install.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public enum UpdateOperation
    {
        None = 0,

        Download = 1,

        Extract = 2,

        Install = 3,
    }
}
