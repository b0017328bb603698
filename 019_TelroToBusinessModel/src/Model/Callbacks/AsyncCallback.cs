using System;

namespace TelroTo.Business.Model.Callbacks
{
    /// <summary>
    /// Answer to an earlier request, matched to it by Id.
    /// </summary>
    public class AsyncCallback<T>
    {
        public Guid Id { get; set; }

        public T Payload { get; set; }
    }
}
