/*
 * Update service states, with Unknown as the zero value.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.States
{
    public enum UpdateServiceState
    {
        Unknown,
        Idle,
        Installing,
        Downloading,
        Processing,
        Locked
    }
}
