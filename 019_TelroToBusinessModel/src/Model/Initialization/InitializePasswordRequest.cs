using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// Sets the first password of the GUS.
    /// </summary>
    public abstract class InitializePasswordRequest : IRequest
    {
        public string Password { get; set; }
    }
}
