using System;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// A download or installation request of updates.
    /// </summary>
    public class UpdateRequest
    {
        public Guid Id { get; set; }

        public UpdateRequestState State { get; set; }
    }
}
