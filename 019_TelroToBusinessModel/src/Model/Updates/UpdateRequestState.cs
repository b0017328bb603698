namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// State of a download or installation request.
    /// </summary>
    public class UpdateRequestState
    {
        public UpdateRequestStatus Status { get; set; }
    }
}
