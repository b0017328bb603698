/*
 * Update subtype that UpdateConverter picks when ClassName equals MandatoryUpdate, ignoring case.
 */
namespace TelroTo.Business.SignalRProxy.Models
{
    public class MandatoryUpdate : Update
    {
    }
}
