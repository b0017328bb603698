using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Handles an request to update the pin of a monitored input
    /// </summary>
    [DataContract]
    public class InputPinStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The unit GUID to which the request should apply
        /// </summary>
        [DataMember]
        public Guid InputId { get; set; }

        /// <summary>
        /// The pin state to set
        /// </summary>
        [DataMember]
        public InputState InputState { get; set; }

        /// <summary>
        /// Request to set the pin of an unit
        /// </summary>
        /// <param name="inputId">THe unit GUID to which the request should apply</param>
        /// <param name="inputState">The pin to set</param>
        public InputPinStateChangedEventArgs(Guid inputId, InputState inputState)
        {
            // InputId identifies the monitored input whose pin state changed.
            InputId = inputId;
            InputState = inputState;
        }
    }
}
