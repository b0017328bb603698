namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Step, status and result of an update.
    /// </summary>
    public class UpdateState
    {
        public UpdateOperation Operation { get; set; }

        public UpdateStatus Status { get; set; }

        public UpdateResult Result { get; set; }

        public double? ProgressPercentage { get; set; }
    }
}
