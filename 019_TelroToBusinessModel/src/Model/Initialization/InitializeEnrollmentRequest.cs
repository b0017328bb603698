using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// Initializes the GUS as enrolled on the given main GUS.
    /// </summary>
    public class InitializeEnrollmentRequest : IRequest
    {
        public string MainGusAddress { get; set; }
    }
}
