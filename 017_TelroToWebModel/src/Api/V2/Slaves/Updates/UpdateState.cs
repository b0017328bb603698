namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    /// <summary>
    /// Operation, status and result of an update. ProgressPercentage is null when no progress is
    /// reported.
    /// </summary>
    public class UpdateState
    {
        /// <summary>
        /// The current operation on the update.
        /// </summary>
        public UpdateOperation Operation { get; set; }

        /// <summary>
        /// The status of the operation.
        /// </summary>
        public UpdateStatus Status { get; set; }

        /// <summary>
        /// The result of the operation.
        /// </summary>
        public UpdateOperationResult Result { get; set; }

        /// <summary>
        /// The percentage of completion of the operation.
        /// </summary>
        public double? ProgressPercentage { get; set; }
    }
}
