using System;

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// A message pushed by the master to this slave.
    /// </summary>
    public abstract class Message
    {
        public Guid Id { get; set; }

        public Guid RequestId { get; set; }
    }
}
